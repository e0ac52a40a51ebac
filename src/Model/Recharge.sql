-- RechargeEntities: recharge accounts and their balance procedures, ban sportsbook groups,
-- commission profiles and recharges.
CREATE SCHEMA IF NOT EXISTS dbo;

CREATE TABLE dbo."RechargeProduct" (
    "ProductId" integer PRIMARY KEY,
    "Name" varchar(50) NOT NULL
);
INSERT INTO dbo."RechargeProduct" VALUES (1, 'Claro'), (2, 'Orange'), (3, 'Viva'), (4, 'Tricom');

-- One account per owner (AccountType P partnership, C storing center, B sportsbook, G ban
-- sportsbook group; AccountId is the owner's id) and product. Status 1 active, 2 disabled,
-- 0 deleted. ParentRechargeAccountId: the account the last transfer came from.
CREATE TABLE dbo."RechargeAccount" (
    "RechargeAccountId" serial PRIMARY KEY,
    "AccountType" varchar(1) NOT NULL,
    "AccountId" integer NOT NULL,
    "AccountName" varchar(50) NOT NULL,
    "ProductId" integer NOT NULL REFERENCES dbo."RechargeProduct",
    "Balance" numeric(18,2) NOT NULL DEFAULT 0,
    "Status" smallint NOT NULL,
    "ParentRechargeAccountId" integer REFERENCES dbo."RechargeAccount"
);

CREATE TABLE dbo."RechargeBanSportBookGroup" (
    "Id" serial PRIMARY KEY,
    "Name" varchar(50) NOT NULL,
    "StoringCenterId" integer NOT NULL,
    "Status" smallint NOT NULL,
    "CreatedBy" varchar(50) NOT NULL,
    "CreationDate" timestamp NOT NULL,
    "ModifiedBy" varchar(50),
    "ModifiedDate" timestamp
);

CREATE TABLE dbo."RechargeBanSportBookGroupDetail" (
    "Id" serial PRIMARY KEY,
    "RechargeBanSportBookGroupId" integer NOT NULL REFERENCES dbo."RechargeBanSportBookGroup",
    "BanSportBookId" integer NOT NULL,
    "Status" smallint NOT NULL,
    "CreatedBy" varchar(50) NOT NULL,
    "CreationDate" timestamp NOT NULL,
    "ModifiedBy" varchar(50),
    "ModifiedDate" timestamp
);

CREATE TABLE dbo."RechargeCommissionProfile" (
    "Id" serial PRIMARY KEY,
    "Profile" varchar(50) NOT NULL,
    "Status" smallint NOT NULL,
    "CreatedBy" varchar(50) NOT NULL,
    "CreationDate" timestamp NOT NULL,
    "ModifiedBy" varchar(50),
    "ModifiedDate" timestamp
);

CREATE TABLE dbo."RechargeCommissionProfileDetail" (
    "Id" serial PRIMARY KEY,
    "RechargeCommissionProfileId" integer NOT NULL REFERENCES dbo."RechargeCommissionProfile",
    "ProductId" integer NOT NULL REFERENCES dbo."RechargeProduct",
    "CommisUser" numeric(18,2) NOT NULL,
    "CommisTerminal" numeric(18,2) NOT NULL,
    "CommisSportBook" numeric(18,2) NOT NULL,
    "CommisStoringCenter" numeric(18,2) NOT NULL,
    "CommisUserOverUtility" numeric(18,2) NOT NULL,
    "Status" smallint NOT NULL,
    "CreatedBy" varchar(50) NOT NULL,
    "CreationDate" timestamp NOT NULL,
    "ModifiedBy" varchar(50),
    "ModifiedDate" timestamp
);

-- Each user, terminal, sportsbook and storing center has at most one commission profile.
CREATE TABLE dbo."RechargeBanUserCommissionProfile" (
    "Id" serial PRIMARY KEY,
    "BanUserId" integer NOT NULL UNIQUE,
    "RechargeCommissionProfileId" integer NOT NULL REFERENCES dbo."RechargeCommissionProfile"
);
CREATE TABLE dbo."RechargeBanTerminalCommissionProfile" (
    "Id" serial PRIMARY KEY,
    "BanTerminalId" integer NOT NULL UNIQUE,
    "RechargeCommissionProfileId" integer NOT NULL REFERENCES dbo."RechargeCommissionProfile"
);
CREATE TABLE dbo."RechargeBanSportBookCommissionProfile" (
    "Id" serial PRIMARY KEY,
    "BanSportBookId" integer NOT NULL UNIQUE,
    "RechargeCommissionProfileId" integer NOT NULL REFERENCES dbo."RechargeCommissionProfile"
);
CREATE TABLE dbo."RechargeBanStoringCenterCommissionProfile" (
    "Id" serial PRIMARY KEY,
    "BanStoringCenterId" integer NOT NULL UNIQUE,
    "RechargeCommissionProfileId" integer NOT NULL REFERENCES dbo."RechargeCommissionProfile"
);

-- Status 1 done, 2 voided.
CREATE TABLE dbo."Recharge" (
    "Id" serial PRIMARY KEY,
    "PhoneNumber" varchar(20) NOT NULL,
    "Date" timestamp NOT NULL,
    "ProductId" integer NOT NULL REFERENCES dbo."RechargeProduct",
    "RechargeAccountId" integer NOT NULL REFERENCES dbo."RechargeAccount",
    "Status" smallint NOT NULL,
    "CreatedBy" varchar(50) NOT NULL,
    "CreationDate" timestamp NOT NULL,
    "ModifiedBy" varchar(50),
    "ModifiedDate" timestamp
);

-- Active accounts with their storing center: its own for C, the group's for G, otherwise the
-- storing center whose account funded it.
CREATE VIEW dbo."RechargeAccountWithStoringCenter" AS
SELECT a."RechargeAccountId", a."AccountType", a."AccountId", a."AccountName", a."ProductId", a."Balance",
       CASE a."AccountType" WHEN 'C' THEN a."AccountId" WHEN 'G' THEN g."StoringCenterId" ELSE p."AccountId" END AS "StoringCenterId"
FROM dbo."RechargeAccount" a
LEFT JOIN dbo."RechargeBanSportBookGroup" g ON a."AccountType" = 'G' AND g."Id" = a."AccountId"
LEFT JOIN dbo."RechargeAccount" p ON p."RechargeAccountId" = a."ParentRechargeAccountId" AND p."AccountType" = 'C'
WHERE a."Status" = 1 AND CASE a."AccountType" WHEN 'C' THEN a."AccountId" WHEN 'G' THEN g."StoringCenterId" ELSE p."AccountId" END IS NOT NULL;

CREATE VIEW dbo."RechargeBanSportBookGroupItem" AS
SELECT d."Id", d."RechargeBanSportBookGroupId", d."BanSportBookId", g."StoringCenterId"
FROM dbo."RechargeBanSportBookGroupDetail" d JOIN dbo."RechargeBanSportBookGroup" g ON g."Id" = d."RechargeBanSportBookGroupId"
WHERE d."Status" = 1 AND g."Status" = 1;

CREATE VIEW dbo."RechargeCommissionProfileDetailValue" AS
SELECT d."Id", p."Id" AS "RechargeCommissionProfileId", p."Profile", d."ProductId", d."CommisUser", d."CommisTerminal",
       d."CommisSportBook", d."CommisStoringCenter", d."CommisUserOverUtility"
FROM dbo."RechargeCommissionProfileDetail" d JOIN dbo."RechargeCommissionProfile" p ON p."Id" = d."RechargeCommissionProfileId"
WHERE d."Status" = 1 AND p."Status" = 1;

-- The balance procedures return 0 on success, -1 when an account is missing, -2 when the source
-- lacks the balance.
CREATE FUNCTION dbo."RechargeAccountOf"(accounttype varchar, accountid integer, productid integer) RETURNS integer AS $$
    SELECT "RechargeAccountId" FROM dbo."RechargeAccount"
    WHERE "AccountType" = accounttype AND "AccountId" = accountid AND "ProductId" = productid AND "Status" = 1 LIMIT 1
$$ LANGUAGE sql STABLE;

CREATE FUNCTION dbo."MoveRechargeBalance"(source integer, target integer, amount numeric) RETURNS integer AS $$
BEGIN
    IF source IS NULL OR target IS NULL THEN RETURN -1; END IF;
    UPDATE dbo."RechargeAccount" SET "Balance" = "Balance" - amount WHERE "RechargeAccountId" = source AND "Balance" >= amount;
    IF NOT FOUND THEN RETURN -2; END IF;
    UPDATE dbo."RechargeAccount" SET "Balance" = "Balance" + amount, "ParentRechargeAccountId" = source WHERE "RechargeAccountId" = target;
    RETURN 0;
END $$ LANGUAGE plpgsql;

CREATE FUNCTION dbo."AddPartnershipBalance"("id" integer, "productId" integer, "balance" numeric) RETURNS integer AS $$
BEGIN
    UPDATE dbo."RechargeAccount" SET "Balance" = "Balance" + "balance" WHERE "RechargeAccountId" = dbo."RechargeAccountOf"('P', "id", "productId");
    RETURN CASE WHEN FOUND THEN 0 ELSE -1 END;
END $$ LANGUAGE plpgsql;

CREATE FUNCTION dbo."TransferPartnershipBalance"("partnershipId" integer, "storingCenterId" integer, "productId" integer, "amount" numeric) RETURNS integer AS $$
    SELECT dbo."MoveRechargeBalance"(dbo."RechargeAccountOf"('P', "partnershipId", "productId"), dbo."RechargeAccountOf"('C', "storingCenterId", "productId"), "amount")
$$ LANGUAGE sql;

CREATE FUNCTION dbo."TransferStoringCenterBalance"("storingCenterId" integer, "sportBookId" integer, "productId" integer, "amount" numeric) RETURNS integer AS $$
    SELECT dbo."MoveRechargeBalance"(dbo."RechargeAccountOf"('C', "storingCenterId", "productId"), dbo."RechargeAccountOf"('B', "sportBookId", "productId"), "amount")
$$ LANGUAGE sql;

CREATE FUNCTION dbo."TransferStoringCenterBalanceToBanSportBookGroup"("storingCenterId" integer, "banSportBookGroupId" integer, "productId" integer, "amount" numeric) RETURNS integer AS $$
    SELECT dbo."MoveRechargeBalance"(dbo."RechargeAccountOf"('C', "storingCenterId", "productId"), dbo."RechargeAccountOf"('G', "banSportBookGroupId", "productId"), "amount")
$$ LANGUAGE sql;

-- Gives the account's whole balance back to the account that funded it (-1 when the account is
-- missing or has a balance and no funder), then leaves it enabled (1) or disabled (2).
CREATE FUNCTION dbo."RevertBalance"("rechargeAccountId" integer, "enable" integer) RETURNS integer AS $$
DECLARE a dbo."RechargeAccount";
BEGIN
    SELECT * INTO a FROM dbo."RechargeAccount" WHERE "RechargeAccountId" = "rechargeAccountId" AND "Status" <> 0 FOR UPDATE;
    IF NOT FOUND OR (a."Balance" > 0 AND a."ParentRechargeAccountId" IS NULL) THEN RETURN -1; END IF;
    UPDATE dbo."RechargeAccount" SET "Balance" = "Balance" + a."Balance" WHERE "RechargeAccountId" = a."ParentRechargeAccountId";
    UPDATE dbo."RechargeAccount" SET "Balance" = 0, "Status" = CASE WHEN "enable" = 1 THEN 1 ELSE 2 END WHERE "RechargeAccountId" = "rechargeAccountId";
    RETURN 0;
END $$ LANGUAGE plpgsql;
