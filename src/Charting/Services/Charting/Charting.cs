/*
 * Defines the typed chart tables and the adapters that fill them. Each adapter's GetData creates
 * an empty table of its kind and hands it to StoredFunction.Fill together with the function name
 * and the two dates. Fill loads the returned rows into that table, which builds each row through
 * its row factory, so callers get typed rows with read-only column accessors. Table, column and
 * function names mirror each other.
 */
using System;
using System.Data;
using BrineRia.Lotto.Services.Lotto.LotteryProceduresTableAdapters;
using C = BrineRia.Model.Charts.Charting;

namespace BrineRia.Model.Charts
{
    /// <summary>The chart tables, each filled from the database function of the same name.</summary>
    public class Charting : DataSet
    {
        /// <summary>
        /// Shared base for every chart table: the subclass supplies a row constructor and the
        /// column list, so adding a table takes one line plus a row class.
        /// </summary>
        public abstract class Table<TRow> : TypedTableBase<TRow> where TRow : DataRow
        {
            readonly Func<DataRowBuilder, TRow> _newRow;
            /// <summary>
            /// Columns are added in the order given, and their names must equal the strings the row
            /// accessors index by.
            /// </summary>
            protected Table(Func<DataRowBuilder, TRow> newRow, params (string Name, Type Type)[] columns)
            {
                _newRow = newRow;
                foreach (var column in columns) Columns.Add(column.Name, column.Type);
            }
            protected override Type GetRowType() => typeof(TRow);
            /// <summary>
            /// DataTable calls this whenever it materializes a row, including during Load, which is
            /// how rows come back as the typed subclass instead of a plain DataRow.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => _newRow(builder);
        }

        public class PlayedByBetTypeDataTable : Table<PlayedByBetTypeRow> { public PlayedByBetTypeDataTable() : base(b => new PlayedByBetTypeRow(b), ("BetTypeName", typeof(string)), ("Amount", typeof(decimal))) { } }
        public class PlayedByBetTypeRow : DataRow
        {
            internal PlayedByBetTypeRow(DataRowBuilder builder) : base(builder) { }
            /// <summary>
            /// A DBNull in the column makes this cast throw InvalidCastException, so every returned
            /// row needs a value here.
            /// </summary>
            public string BetTypeName => (string)this["BetTypeName"];
            public decimal Amount => (decimal)this["Amount"];
        }

        public class SportBookIncomesExpensesDataTable : Table<SportBookIncomesExpensesRow> { public SportBookIncomesExpensesDataTable() : base(b => new SportBookIncomesExpensesRow(b), ("SportBookId", typeof(int)), ("Incomes", typeof(decimal)), ("Expenses", typeof(decimal))) { } }
        public class SportBookIncomesExpensesRow : DataRow
        {
            internal SportBookIncomesExpensesRow(DataRowBuilder builder) : base(builder) { }
            public int SportBookId => (int)this["SportBookId"];
            public decimal Incomes => (decimal)this["Incomes"];
            public decimal Expenses => (decimal)this["Expenses"];
        }

        /// <summary>
        /// Each row pairs a lottery's name with an amount; the example prints exactly these two
        /// fields.
        /// </summary>
        public class LotteryBetSharesDataTable : Table<LotteryBetSharesRow> { public LotteryBetSharesDataTable() : base(b => new LotteryBetSharesRow(b), ("LotteryName", typeof(string)), ("Amount", typeof(decimal))) { } }
        public class LotteryBetSharesRow : DataRow
        {
            internal LotteryBetSharesRow(DataRowBuilder builder) : base(builder) { }
            public string LotteryName => (string)this["LotteryName"];
            public decimal Amount => (decimal)this["Amount"];
        }

        public class GetDailySalesForLotteryDataTable : Table<GetDailySalesForLotteryRow> { public GetDailySalesForLotteryDataTable() : base(b => new GetDailySalesForLotteryRow(b), ("Date", typeof(DateTime)), ("Amount", typeof(decimal))) { } }
        public class GetDailySalesForLotteryRow : DataRow
        {
            internal GetDailySalesForLotteryRow(DataRowBuilder builder) : base(builder) { }
            public DateTime Date => (DateTime)this["Date"];
            public decimal Amount => (decimal)this["Amount"];
        }

        public class GetDailySalesForSportsDataTable : Table<GetDailySalesForSportsRow> { public GetDailySalesForSportsDataTable() : base(b => new GetDailySalesForSportsRow(b), ("Date", typeof(DateTime)), ("Amount", typeof(decimal))) { } }
        public class GetDailySalesForSportsRow : DataRow
        {
            internal GetDailySalesForSportsRow(DataRowBuilder builder) : base(builder) { }
            public DateTime Date => (DateTime)this["Date"];
            public decimal Amount => (decimal)this["Amount"];
        }

        /// <summary>
        /// The label column here is Sport rather than a name column, so its accessor string differs
        /// from the other share table.
        /// </summary>
        public class SportsBetSharesDataTable : Table<SportsBetSharesRow> { public SportsBetSharesDataTable() : base(b => new SportsBetSharesRow(b), ("Sport", typeof(string)), ("Amount", typeof(decimal))) { } }
        public class SportsBetSharesRow : DataRow
        {
            internal SportsBetSharesRow(DataRowBuilder builder) : base(builder) { }
            public string Sport => (string)this["Sport"];
            public decimal Amount => (decimal)this["Amount"];
        }
    }
}

namespace BrineRia.Charting.Services.Charting.ChartingTableAdapters
{
    public class PlayedByBetTypeTableAdapter { public C.PlayedByBetTypeDataTable GetData(DateTime StartDate, DateTime EndDate) => StoredFunction.Fill(new C.PlayedByBetTypeDataTable(), "PlayedByBetType", StartDate, EndDate); }
    public class SportBookIncomesExpensesTableAdapter { public C.SportBookIncomesExpensesDataTable GetData(DateTime StartDate, DateTime EndDate) => StoredFunction.Fill(new C.SportBookIncomesExpensesDataTable(), "SportBookIncomesExpenses", StartDate, EndDate); }
    /// <summary>
    /// A new table is built on every call, so rows from earlier calls are never mixed in.
    /// </summary>
    public class LotteryBetSharesTableAdapter { public C.LotteryBetSharesDataTable GetData(DateTime StartDate, DateTime EndDate) => StoredFunction.Fill(new C.LotteryBetSharesDataTable(), "LotteryBetShares", StartDate, EndDate); }
    public class GetDailySalesForLotteryTableAdapter { public C.GetDailySalesForLotteryDataTable GetData(DateTime StartDate, DateTime EndDate) => StoredFunction.Fill(new C.GetDailySalesForLotteryDataTable(), "GetDailySalesForLottery", StartDate, EndDate); }
    public class GetDailySalesForSportsTableAdapter { public C.GetDailySalesForSportsDataTable GetData(DateTime StartDate, DateTime EndDate) => StoredFunction.Fill(new C.GetDailySalesForSportsDataTable(), "GetDailySalesForSports", StartDate, EndDate); }
    public class SportsBetSharesTableAdapter { public C.SportsBetSharesDataTable GetData(DateTime StartDate, DateTime EndDate) => StoredFunction.Fill(new C.SportsBetSharesDataTable(), "SportsBetShares", StartDate, EndDate); }
}
