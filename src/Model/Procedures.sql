-- The procedures the typed table adapters call, as functions of schema dbo with the same names.
-- Bet status: 0 void, 1 pending, 2 winner, 3 loser, 4 paid; bet detail status: 2 winner, 3 loser.
CREATE SCHEMA IF NOT EXISTS dbo;

-- One-time passwords of the administrators; each is spent by its first valid check.
CREATE TABLE dbo."OneTimePassword" (
    "UserId" uuid NOT NULL,
    "Password" varchar(50) NOT NULL,
    "Used" boolean NOT NULL DEFAULT false
);

-- Sports bets, the smallest record of sports sales the sports charts read.
CREATE TABLE dbo."SportBet" (
    "Id" serial PRIMARY KEY,
    "Sport" varchar(50) NOT NULL,
    "Date" timestamp NOT NULL,
    "Amount" numeric(18,2) NOT NULL
);

-- Scrutinizes the pending bets drawn on p_date's day: a detail wins when each of its numbers is
-- among the prizes of that day's results for the lotteries it names; a bet with a winning detail wins.
CREATE FUNCTION dbo."BetScrutiny"(p_date timestamp) RETURNS void LANGUAGE sql AS $$
    UPDATE dbo."BetDetail" d SET "ModifiedBy" = 'BetScrutiny', "ModifiedDate" = now(),
        "Status" = CASE WHEN coalesce(d."Numbers", '') <> '' AND NOT EXISTS (
            SELECT 1 FROM unnest(string_to_array(d."Numbers", ' ')) n
            WHERE n NOT IN (SELECT unnest(string_to_array(r."Prizes", ' ')) FROM dbo."Result" r
                            WHERE r."Status" = 1 AND r."Date"::date = p_date::date
                              AND r."LotteryId"::text = ANY (string_to_array(d."LottoId", ' '))))
        THEN 2 ELSE 3 END
    FROM dbo."Bet" b WHERE b."Id" = d."BetId" AND b."Status" = 1 AND b."DateDrawing"::date = p_date::date;
    UPDATE dbo."Bet" b SET "ModifiedBy" = 'BetScrutiny', "ModifiedDate" = now(),
        "Status" = CASE WHEN EXISTS (SELECT 1 FROM dbo."BetDetail" d WHERE d."BetId" = b."Id" AND d."Status" = 2) THEN 2 ELSE 3 END
    WHERE b."Status" = 1 AND b."DateDrawing"::date = p_date::date;
$$;

-- 1 when the password is an unspent one-time password of the user (it is spent now), else 0.
CREATE FUNCTION dbo."spOTPVerifyOTP"(p_user_id text, p_password text) RETURNS integer LANGUAGE sql AS $$
    WITH spent AS (UPDATE dbo."OneTimePassword" SET "Used" = true
                   WHERE "UserId" = p_user_id::uuid AND "Password" = p_password AND NOT "Used" RETURNING 1)
    SELECT CASE WHEN EXISTS (SELECT 1 FROM spent) THEN 1 ELSE 0 END;
$$;

-- Voids a pending bet whose drawing day has not passed: 0; any other bet: 96.
CREATE FUNCTION dbo."spFacadeLotVoidBets"(p_terminal_id integer, p_user_id uuid, p_gambler_id integer, p_sport_book_id integer,
    p_partnership_id integer, p_user_name text, p_secret_code text, p_bet_id integer,
    p_transaction_required boolean, p_requires_payout boolean, p_pin_check_mode integer) RETURNS integer LANGUAGE sql AS $$
    WITH voided AS (UPDATE dbo."Bet" SET "Status" = 0, "ModifiedBy" = p_user_name, "ModifiedDate" = now()
                    WHERE "Id" = p_bet_id AND "Status" = 1 AND "DateDrawing"::date >= current_date RETURNING 1)
    SELECT CASE WHEN EXISTS (SELECT 1 FROM voided) THEN 0 ELSE 96 END;
$$;

-- Pays a winning bet: 0; already paid: 91; not a winner (or not found): 99.
CREATE FUNCTION dbo."spFacadeLotPayBets"(p_terminal_id integer, p_user_id uuid, p_gambler_id integer, p_sport_book_id integer,
    p_partnership_id integer, p_user_name text, p_secret_code text, p_bet_id integer, p_pin_check_mode integer)
    RETURNS integer LANGUAGE sql AS $$
    WITH bet AS (SELECT "Status" FROM dbo."Bet" WHERE "Id" = p_bet_id),
         paid AS (UPDATE dbo."Bet" SET "Status" = 4, "ModifiedBy" = p_user_name, "ModifiedDate" = now()
                  WHERE "Id" = p_bet_id AND "Status" = 2 RETURNING 1)
    SELECT CASE WHEN EXISTS (SELECT 1 FROM paid) THEN 0 WHEN (SELECT "Status" FROM bet) = 4 THEN 91 ELSE 99 END;
$$;

-- The charts: sums over bets (not void) placed, and aggregates dated, from p_start to p_end inclusive.
CREATE FUNCTION dbo."PlayedByBetType"(p_start timestamp, p_end timestamp)
    RETURNS TABLE ("BetTypeName" varchar, "Amount" numeric) LANGUAGE sql AS $$
    SELECT t."Name", sum(d."Amount") FROM dbo."Bet" b JOIN dbo."BetDetail" d ON d."BetId" = b."Id" JOIN dbo."BetType" t ON t."Id" = d."BetTypeId"
    WHERE b."Status" <> 0 AND b."Date" BETWEEN p_start AND p_end GROUP BY t."Id", t."Name";
$$;

CREATE FUNCTION dbo."SportBookIncomesExpenses"(p_start timestamp, p_end timestamp)
    RETURNS TABLE ("SportBookId" integer, "Incomes" numeric, "Expenses" numeric) LANGUAGE sql AS $$
    SELECT "SportBookId", sum("Incomes"), sum("Expenses") FROM (
        SELECT "SportBookId", "Amount" AS "Incomes", 0 AS "Expenses" FROM dbo."AggregateIncome"
        WHERE "Status" = 1 AND "Date" BETWEEN p_start AND p_end
        UNION ALL
        SELECT "SportBookId", 0, "Amount" FROM dbo."AggregateExpense"
        WHERE "Status" = 1 AND "Date" BETWEEN p_start AND p_end) a
    GROUP BY "SportBookId";
$$;

-- A detail's amount counts for each lottery it names.
CREATE FUNCTION dbo."LotteryBetShares"(p_start timestamp, p_end timestamp)
    RETURNS TABLE ("LotteryName" varchar, "Amount" numeric) LANGUAGE sql AS $$
    SELECT l."Name", sum(d."Amount") FROM dbo."Bet" b JOIN dbo."BetDetail" d ON d."BetId" = b."Id"
    JOIN dbo."Lottery" l ON l."Id"::text = ANY (string_to_array(d."LottoId", ' '))
    WHERE b."Status" <> 0 AND b."Date" BETWEEN p_start AND p_end GROUP BY l."Id", l."Name";
$$;

CREATE FUNCTION dbo."GetDailySalesForLottery"(p_start timestamp, p_end timestamp)
    RETURNS TABLE ("Date" timestamp, "Amount" numeric) LANGUAGE sql AS $$
    SELECT b."Date"::date::timestamp, sum(d."Amount") FROM dbo."Bet" b JOIN dbo."BetDetail" d ON d."BetId" = b."Id"
    WHERE b."Status" <> 0 AND b."Date" BETWEEN p_start AND p_end GROUP BY 1 ORDER BY 1;
$$;

CREATE FUNCTION dbo."GetDailySalesForSports"(p_start timestamp, p_end timestamp)
    RETURNS TABLE ("Date" timestamp, "Amount" numeric) LANGUAGE sql AS $$
    SELECT "Date"::date::timestamp, sum("Amount") FROM dbo."SportBet" WHERE "Date" BETWEEN p_start AND p_end GROUP BY 1 ORDER BY 1;
$$;

CREATE FUNCTION dbo."SportsBetShares"(p_start timestamp, p_end timestamp)
    RETURNS TABLE ("Sport" varchar, "Amount" numeric) LANGUAGE sql AS $$
    SELECT "Sport", sum("Amount") FROM dbo."SportBet" WHERE "Date" BETWEEN p_start AND p_end GROUP BY "Sport";
$$;
