namespace BrineRia.Core.Services { public enum RecordsStatus { Deleted = 0 } }
namespace BrineRia.Core.SportsBook { public enum Status { Deleted = 0, Active = 1 } }
namespace BrineRia.Core.Enum { public static class Status { public const int Active = 1; public const int Inactive = 0; } }
