/*
 * Runs the Lotto database functions over Npgsql. StoredFunction builds one SELECT per call, binds
 * each argument positionally and hands the open command to a delegate. The callers choose what to
 * execute: a reader for chart tables, a scalar kept as a return code for OTP, void and pay, or a
 * non-query for scrutiny.
 */
using System;
using System.Data;
using System.Linq;
using BrineRia.Lotto.Services.Properties;
using Npgsql;

namespace BrineRia.Lotto.Services.Lotto
{
    /// <summary>The Lotto procedures' tables; the procedures answer with a return code only.</summary>
    public class LotteryProcedures : DataSet
    {
        public class spOTPVerifyOTPDataTable : DataTable { }
        public class spFacadeLotVoidBetsDataTable : DataTable { }
        public class spFacadeLotPayBetsDataTable : DataTable { }
    }
}

namespace BrineRia.Lotto.Services.Lotto.LotteryProceduresTableAdapters
{
    /// <summary>Calls a function of schema dbo in the Lotto database, the values as parameters.</summary>
    internal static class StoredFunction
    {
        internal static T Run<T>(string select, string function, object[] args, Func<NpgsqlCommand, T> run)
        {
            using (var connection = new NpgsqlConnection(Settings.Default.LottoConnectionString))
            using (var command = new NpgsqlCommand($"SELECT {select} dbo.\"{function}\"({string.Join(", ", args.Select((a, i) => "@p" + i))})", connection))
            {
                // A null argument, including an empty nullable that boxes to null, is sent as
                // DBNull.
                for (int i = 0; i < args.Length; i++) command.Parameters.AddWithValue("p" + i, args[i] ?? DBNull.Value);
                connection.Open();
                // The connection and command are disposed once run returns, so the delegate must
                // finish reading before it does.
                return run(command);
            }
        }

        /// <summary>
        /// Loads the whole reader inside the delegate, before disposal, and returns the same table
        /// it was given.
        /// </summary>
        internal static T Fill<T>(T table, string function, params object[] args) where T : DataTable =>
            Run("* FROM", function, args, command => { using (var reader = command.ExecuteReader()) table.Load(reader); return table; });
    }

    /// <summary>An adapter whose procedure answers with a return code, kept for GetReturnValue.</summary>
    public abstract class ReturnCodeAdapter
    {
        /// <summary>
        /// Holds the last call's scalar, and stays null until Call has run.
        /// </summary>
        object _returnValue;
        public object GetReturnValue() => _returnValue;
        /// <summary>
        /// ExecuteScalar keeps the first column of the first row, so the function's return value
        /// lands here. Arguments follow the function's parameter order.
        /// </summary>
        protected void Call(string function, params object[] args) => _returnValue = StoredFunction.Run("", function, args, command => command.ExecuteScalar());
    }

    public class BetScrutinyTableAdapter
    {
        public void BetScrutiny(DateTime? Date) => StoredFunction.Run("", "BetScrutiny", new object[] { Date }, command => command.ExecuteNonQuery());
    }

    public class spOTPVerifyOTPTableAdapter : ReturnCodeAdapter
    {
        public void VerifyOTP(LotteryProcedures.spOTPVerifyOTPDataTable table, string AdminUserId, string Password) => Call("spOTPVerifyOTP", AdminUserId, Password);
    }

    public class spFacadeLotVoidBetsTableAdapter : ReturnCodeAdapter
    {
        public void VoidTicket(LotteryProcedures.spFacadeLotVoidBetsDataTable table, int? TerminalId, Guid? UserId, int? GamblerId, int? SportBookId, int? PartnershipId, string UserName, string SecretCode, int? BetId, bool? TransactionRequired, bool? RequiresPayout, int? PinCheckMode) =>
            Call("spFacadeLotVoidBets", TerminalId, UserId, GamblerId, SportBookId, PartnershipId, UserName, SecretCode, BetId, TransactionRequired, RequiresPayout, PinCheckMode);
    }

    public class spFacadeLotPayBetsTableAdapter : ReturnCodeAdapter
    {
        public void PayTicket(LotteryProcedures.spFacadeLotPayBetsDataTable table, int? TerminalId, Guid? UserId, int? GamblerId, int? SportBookId, int? PartnershipId, string UserName, string SecretCode, int? BetId, int? PinCheckMode) =>
            Call("spFacadeLotPayBets", TerminalId, UserId, GamblerId, SportBookId, PartnershipId, UserName, SecretCode, BetId, PinCheckMode);
    }
}
