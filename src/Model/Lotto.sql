-- LottoEntities: lotteries, bet types, results, bets and the lotto profiles, with the storing
-- centers, sportsbooks, terminals, users and gamblers they refer to.
CREATE SCHEMA IF NOT EXISTS dbo;

CREATE TABLE dbo."StoringCenter" (
    "Id" serial PRIMARY KEY,
    "StoringCenterId" integer NOT NULL,
    "Status" smallint NOT NULL
);

CREATE TABLE dbo."SportBook" (
    "Id" serial PRIMARY KEY,
    "SportBookId" integer NOT NULL,
    "PartnershipId" integer NOT NULL,
    "Status" smallint NOT NULL
);

CREATE TABLE dbo."Terminal" (
    "Id" serial PRIMARY KEY,
    "TerminalId" integer NOT NULL,
    "Status" smallint NOT NULL
);

CREATE TABLE dbo."User" (
    "UserId" uuid PRIMARY KEY,
    "Status" smallint NOT NULL
);

CREATE TABLE dbo."Gambler" (
    "Id" serial PRIMARY KEY
);

CREATE TABLE dbo."Lottery" (
    "Id" serial PRIMARY KEY,
    "Name" varchar(50) NOT NULL,
    "Status" smallint NOT NULL,
    "DigitsPerPrize" integer NOT NULL,
    "PrizesNumber" integer NOT NULL,
    "Sun" boolean,
    "Mon" boolean,
    "Tue" boolean,
    "Wed" boolean,
    "Thu" boolean,
    "Fri" boolean,
    "Sat" boolean,
    "CloseTimeSun" time,
    "CloseTimeMon" time,
    "CloseTimeTue" time,
    "CloseTimeWed" time,
    "CloseTimeThu" time,
    "CloseTimeFri" time,
    "CloseTimeSat" time,
    "CreatedBy" varchar(50) NOT NULL,
    "CreationDate" timestamp NOT NULL,
    "ModifiedBy" varchar(50),
    "ModifiedDate" timestamp
);

CREATE TABLE dbo."BetType" (
    "Id" serial PRIMARY KEY,
    "Name" varchar(50) NOT NULL,
    "Status" smallint NOT NULL,
    "Lottos" integer,
    "BetNumbers" integer,
    "DigitNumbers" integer NOT NULL,
    "ValidOffLine" boolean NOT NULL,
    "MaximumOffLine" numeric(18,2),
    "WinnerAmount" numeric(18,2),
    "CreatedBy" varchar(50) NOT NULL,
    "CreationDate" timestamp NOT NULL,
    "ModifiedBy" varchar(50),
    "ModifiedDate" timestamp
);

CREATE TABLE dbo."Bet" (
    "Id" serial PRIMARY KEY,
    "Date" timestamp NOT NULL,
    "DateDrawing" timestamp NOT NULL,
    "Status" smallint NOT NULL,
    "SecretCode" varchar(50),
    "IsOffLine" boolean NOT NULL,
    "CreatedBy" varchar(50) NOT NULL,
    "CreationDate" timestamp NOT NULL,
    "ModifiedBy" varchar(50),
    "ModifiedDate" timestamp,
    "SportBookId" integer REFERENCES dbo."SportBook" ("Id"),
    "TerminalId" integer REFERENCES dbo."Terminal" ("Id"),
    "UserId" uuid REFERENCES dbo."User" ("UserId"),
    "StoringCenterId" integer REFERENCES dbo."StoringCenter" ("Id"),
    "GamblerId" integer REFERENCES dbo."Gambler" ("Id")
);

CREATE TABLE dbo."BetDetail" (
    "Id" serial PRIMARY KEY,
    "Numbers" varchar(50),
    "LottoId" varchar(50),
    "Amount" numeric(18,2) NOT NULL,
    "Status" smallint NOT NULL,
    "CreatedBy" varchar(50) NOT NULL,
    "CreationDate" timestamp NOT NULL,
    "ModifiedBy" varchar(50),
    "ModifiedDate" timestamp,
    "BetId" integer NOT NULL REFERENCES dbo."Bet" ("Id"),
    "BetTypeId" integer NOT NULL REFERENCES dbo."BetType" ("Id")
);

CREATE TABLE dbo."Result" (
    "Id" serial PRIMARY KEY,
    "Date" timestamp NOT NULL,
    "Time" time NOT NULL,
    "Prizes" varchar(100) NOT NULL,
    "Status" smallint NOT NULL,
    "CreatedBy" varchar(50) NOT NULL,
    "CreationDate" timestamp NOT NULL,
    "ModifiedBy" varchar(50),
    "ModifiedDate" timestamp,
    "LotteryId" integer NOT NULL REFERENCES dbo."Lottery" ("Id")
);

CREATE TABLE dbo."CommissionProfile" (
    "Id" serial PRIMARY KEY,
    "Profile" varchar(50) NOT NULL,
    "Status" smallint NOT NULL,
    "CreatedBy" varchar(50) NOT NULL,
    "CreationDate" timestamp NOT NULL,
    "ModifiedBy" varchar(50),
    "ModifiedDate" timestamp
);

CREATE TABLE dbo."CommissionProfileDetail" (
    "Id" serial PRIMARY KEY,
    "UserCommission" numeric(18,2) NOT NULL,
    "TerminalCommission" numeric(18,2) NOT NULL,
    "SportBookCommission" numeric(18,2) NOT NULL,
    "StoringCenterCommission" numeric(18,2) NOT NULL,
    "OverUtilityCommission" numeric(18,2) NOT NULL,
    "CreatedBy" varchar(50) NOT NULL,
    "CreationDate" timestamp NOT NULL,
    "ModifiedBy" varchar(50),
    "ModifiedDate" timestamp,
    "CommissionProfileId" integer NOT NULL REFERENCES dbo."CommissionProfile" ("Id"),
    "LotteryId" integer REFERENCES dbo."Lottery" ("Id"),
    "BetTypeId" integer NOT NULL REFERENCES dbo."BetType" ("Id")
);

CREATE TABLE dbo."ValuePaymentProfile" (
    "Id" serial PRIMARY KEY,
    "Profile" varchar(50) NOT NULL,
    "Status" smallint NOT NULL,
    "CreatedBy" varchar(50) NOT NULL,
    "CreationDate" timestamp NOT NULL,
    "ModifiedBy" varchar(50),
    "ModifiedDate" timestamp
);

CREATE TABLE dbo."ValuePaymentProfileDetail" (
    "Id" serial PRIMARY KEY,
    "TWinAmountFirst" numeric(18,2) NOT NULL,
    "TWinAmountSecond" numeric(18,2) NOT NULL,
    "TWinAmountThird" numeric(18,2) NOT NULL,
    "TWinAmount" numeric(18,2) NOT NULL,
    "TWinAlterAmount" numeric(18,2) NOT NULL,
    "TWinDirectBets" integer NOT NULL,
    "TWinCombinedBets" integer NOT NULL,
    "CreatedBy" varchar(50) NOT NULL,
    "CreationDate" timestamp NOT NULL,
    "ModifiedBy" varchar(50),
    "ModifiedDate" timestamp,
    "ValuePaymentProfileId" integer NOT NULL REFERENCES dbo."ValuePaymentProfile" ("Id"),
    "LotteryId" integer REFERENCES dbo."Lottery" ("Id"),
    "BetTypeId" integer NOT NULL REFERENCES dbo."BetType" ("Id")
);

CREATE TABLE dbo."LimitBetTypeProfile" (
    "Id" serial PRIMARY KEY,
    "Profile" varchar(50) NOT NULL,
    "Status" smallint NOT NULL,
    "CreatedBy" varchar(50) NOT NULL,
    "CreationDate" timestamp NOT NULL,
    "ModifiedBy" varchar(50),
    "ModifiedDate" timestamp
);

CREATE TABLE dbo."LimitBetTypeProfileDetail" (
    "Id" serial PRIMARY KEY,
    "Lottos" varchar(50) NOT NULL,
    "Status" smallint NOT NULL,
    "CreatedBy" varchar(50) NOT NULL,
    "CreationDate" timestamp NOT NULL,
    "ModifiedBy" varchar(50),
    "ModifiedDate" timestamp,
    "LimitBetTypeProfileId" integer NOT NULL REFERENCES dbo."LimitBetTypeProfile" ("Id"),
    "BetTypeId" integer NOT NULL REFERENCES dbo."BetType" ("Id")
);

CREATE TABLE dbo."RestrictedNumber" (
    "Id" serial PRIMARY KEY,
    "Numbers" varchar(50) NOT NULL,
    "LottoId" varchar(50) NOT NULL,
    "Date" timestamp NOT NULL,
    "FinalDate" timestamp NOT NULL,
    "Status" smallint NOT NULL,
    "CreatedBy" varchar(50) NOT NULL,
    "CreationDate" timestamp NOT NULL,
    "ModifiedBy" varchar(50),
    "ModifiedDate" timestamp,
    "BetTypeId" integer NOT NULL REFERENCES dbo."BetType" ("Id")
);

CREATE TABLE dbo."RestrictedNumberEntity" (
    "Id" serial PRIMARY KEY,
    "Status" smallint NOT NULL,
    "CreatedBy" varchar(50) NOT NULL,
    "CreationDate" timestamp NOT NULL,
    "ModifiedBy" varchar(50),
    "ModifiedDate" timestamp,
    "RestrictedNumberId" integer NOT NULL REFERENCES dbo."RestrictedNumber" ("Id"),
    "StoringCenterId" integer REFERENCES dbo."StoringCenter" ("Id"),
    "SportBookId" integer REFERENCES dbo."SportBook" ("Id"),
    "TerminalId" integer REFERENCES dbo."Terminal" ("Id")
);

CREATE TABLE dbo."IncompatibleBet" (
    "Id" serial PRIMARY KEY,
    "Status" smallint NOT NULL,
    "CreatedBy" varchar(50) NOT NULL,
    "CreationDate" timestamp NOT NULL,
    "ModifiedBy" varchar(50),
    "ModifiedDate" timestamp,
    "BaseBetTypeId" integer NOT NULL REFERENCES dbo."BetType" ("Id"),
    "AssociatedBetTypeId" integer NOT NULL REFERENCES dbo."BetType" ("Id")
);

CREATE TABLE dbo."LotteryCompatibleBetType" (
    "Id" serial PRIMARY KEY,
    "IsMandatory" boolean NOT NULL,
    "Status" smallint NOT NULL,
    "CreatedBy" varchar(50) NOT NULL,
    "CreationDate" timestamp NOT NULL,
    "ModifiedBy" varchar(50),
    "ModifiedDate" timestamp,
    "BetTypeId" integer NOT NULL REFERENCES dbo."BetType" ("Id"),
    "LotteryId" integer NOT NULL REFERENCES dbo."Lottery" ("Id")
);

CREATE TABLE dbo."Surplus" (
    "Id" serial PRIMARY KEY,
    "Status" smallint NOT NULL,
    "CreatedBy" varchar(50) NOT NULL,
    "CreationDate" timestamp NOT NULL,
    "ModifiedBy" varchar(50),
    "ModifiedDate" timestamp
);

CREATE TABLE dbo."CommissionProfileStoringCenter" (
    "CommissionProfileId" integer NOT NULL REFERENCES dbo."CommissionProfile" ("Id"),
    "StoringCenterId" integer NOT NULL REFERENCES dbo."StoringCenter" ("Id"),
    PRIMARY KEY ("CommissionProfileId", "StoringCenterId")
);

CREATE TABLE dbo."CommissionProfileUser" (
    "CommissionProfileId" integer NOT NULL REFERENCES dbo."CommissionProfile" ("Id"),
    "UserId" uuid NOT NULL REFERENCES dbo."User" ("UserId"),
    PRIMARY KEY ("CommissionProfileId", "UserId")
);

CREATE TABLE dbo."CommissionProfileTerminal" (
    "CommissionProfileId" integer NOT NULL REFERENCES dbo."CommissionProfile" ("Id"),
    "TerminalId" integer NOT NULL REFERENCES dbo."Terminal" ("Id"),
    PRIMARY KEY ("CommissionProfileId", "TerminalId")
);

CREATE TABLE dbo."CommissionProfileSportBook" (
    "CommissionProfileId" integer NOT NULL REFERENCES dbo."CommissionProfile" ("Id"),
    "SportBookId" integer NOT NULL REFERENCES dbo."SportBook" ("Id"),
    PRIMARY KEY ("CommissionProfileId", "SportBookId")
);

CREATE TABLE dbo."ValuePaymentProfileStoringCenter" (
    "ValuePaymentProfileId" integer NOT NULL REFERENCES dbo."ValuePaymentProfile" ("Id"),
    "StoringCenterId" integer NOT NULL REFERENCES dbo."StoringCenter" ("Id"),
    PRIMARY KEY ("ValuePaymentProfileId", "StoringCenterId")
);

CREATE TABLE dbo."ValuePaymentProfileUser" (
    "ValuePaymentProfileId" integer NOT NULL REFERENCES dbo."ValuePaymentProfile" ("Id"),
    "UserId" uuid NOT NULL REFERENCES dbo."User" ("UserId"),
    PRIMARY KEY ("ValuePaymentProfileId", "UserId")
);

CREATE TABLE dbo."ValuePaymentProfileTerminal" (
    "ValuePaymentProfileId" integer NOT NULL REFERENCES dbo."ValuePaymentProfile" ("Id"),
    "TerminalId" integer NOT NULL REFERENCES dbo."Terminal" ("Id"),
    PRIMARY KEY ("ValuePaymentProfileId", "TerminalId")
);

CREATE TABLE dbo."ValuePaymentProfileSportBook" (
    "ValuePaymentProfileId" integer NOT NULL REFERENCES dbo."ValuePaymentProfile" ("Id"),
    "SportBookId" integer NOT NULL REFERENCES dbo."SportBook" ("Id"),
    PRIMARY KEY ("ValuePaymentProfileId", "SportBookId")
);

CREATE TABLE dbo."LimitBetTypeProfileStoringCenter" (
    "LimitBetTypeProfileId" integer NOT NULL REFERENCES dbo."LimitBetTypeProfile" ("Id"),
    "StoringCenterId" integer NOT NULL REFERENCES dbo."StoringCenter" ("Id"),
    PRIMARY KEY ("LimitBetTypeProfileId", "StoringCenterId")
);

CREATE TABLE dbo."LimitBetTypeProfileUser" (
    "LimitBetTypeProfileId" integer NOT NULL REFERENCES dbo."LimitBetTypeProfile" ("Id"),
    "UserId" uuid NOT NULL REFERENCES dbo."User" ("UserId"),
    PRIMARY KEY ("LimitBetTypeProfileId", "UserId")
);

CREATE TABLE dbo."LimitBetTypeProfileTerminal" (
    "LimitBetTypeProfileId" integer NOT NULL REFERENCES dbo."LimitBetTypeProfile" ("Id"),
    "TerminalId" integer NOT NULL REFERENCES dbo."Terminal" ("Id"),
    PRIMARY KEY ("LimitBetTypeProfileId", "TerminalId")
);

CREATE TABLE dbo."LimitBetTypeProfileSportBook" (
    "LimitBetTypeProfileId" integer NOT NULL REFERENCES dbo."LimitBetTypeProfile" ("Id"),
    "SportBookId" integer NOT NULL REFERENCES dbo."SportBook" ("Id"),
    PRIMARY KEY ("LimitBetTypeProfileId", "SportBookId")
);
