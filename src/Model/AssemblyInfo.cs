using System.Data.Entity.Core.Objects.DataClasses;

// The entities are mapped by attributes; each context's associations are declared beside its
// entities (Lotto.cs, Accounting.cs, Recharge.cs).
[assembly: EdmSchema]
