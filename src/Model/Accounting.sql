-- AccountingEntities: daily aggregates of expenses, incomes and payments per sportsbook, their
-- entries and codes, and the machines with their types and details.
CREATE SCHEMA IF NOT EXISTS dbo;

CREATE TABLE dbo."AggregateExpense" (
    "Id" serial PRIMARY KEY,
    "Date" timestamp NOT NULL,
    "SportBookId" integer NOT NULL CHECK ("SportBookId" > 0),
    "Amount" numeric(18,2) NOT NULL,
    "Status" smallint NOT NULL,
    "CreatedBy" varchar(50) NOT NULL,
    "CreationDate" timestamp NOT NULL,
    "ModifiedBy" varchar(50),
    "ModifiedDate" timestamp
);

CREATE TABLE dbo."AggregateIncome" (
    "Id" serial PRIMARY KEY,
    "Date" timestamp NOT NULL,
    "SportBookId" integer NOT NULL CHECK ("SportBookId" > 0),
    "Amount" numeric(18,2) NOT NULL,
    "Status" smallint NOT NULL,
    "CreatedBy" varchar(50) NOT NULL,
    "CreationDate" timestamp NOT NULL,
    "ModifiedBy" varchar(50),
    "ModifiedDate" timestamp
);

CREATE TABLE dbo."AggregatePayment" (
    "Id" serial PRIMARY KEY,
    "Date" timestamp NOT NULL,
    "SportBookId" integer NOT NULL CHECK ("SportBookId" > 0),
    "Amount" numeric(18,2) NOT NULL,
    "Status" smallint NOT NULL,
    "CreatedBy" varchar(50) NOT NULL,
    "CreationDate" timestamp NOT NULL,
    "ModifiedBy" varchar(50),
    "ModifiedDate" timestamp
);

CREATE TABLE dbo."ExpenseCode" (
    "Id" serial PRIMARY KEY,
    "Code" varchar(10) NOT NULL,
    "Description" varchar(100) NOT NULL,
    "Status" smallint NOT NULL,
    "CreatedBy" varchar(50) NOT NULL,
    "CreationDate" timestamp NOT NULL,
    "ModifiedBy" varchar(50),
    "ModifiedDate" timestamp
);

CREATE TABLE dbo."IncomeCode" (
    "Id" serial PRIMARY KEY,
    "Code" varchar(10) NOT NULL,
    "Description" varchar(100) NOT NULL,
    "Status" smallint NOT NULL,
    "CreatedBy" varchar(50) NOT NULL,
    "CreationDate" timestamp NOT NULL,
    "ModifiedBy" varchar(50),
    "ModifiedDate" timestamp
);

CREATE TABLE dbo."MachineType" (
    "Id" serial PRIMARY KEY,
    "Name" varchar(50) NOT NULL,
    "Status" smallint NOT NULL,
    "CreatedBy" varchar(50) NOT NULL,
    "CreationDate" timestamp NOT NULL,
    "ModifiedBy" varchar(50),
    "ModifiedDate" timestamp
);

CREATE TABLE dbo."ExpenseDetail" (
    "Id" serial PRIMARY KEY,
    "Amount" numeric(18,2) NOT NULL CHECK ("Amount" > 0),
    "Status" smallint NOT NULL,
    "CreatedBy" varchar(50) NOT NULL,
    "CreationDate" timestamp NOT NULL,
    "ModifiedBy" varchar(50),
    "ModifiedDate" timestamp,
    "AggregateExpenseId" integer NOT NULL REFERENCES dbo."AggregateExpense" ("Id"),
    "ExpenseCodeId" integer NOT NULL REFERENCES dbo."ExpenseCode" ("Id")
);

CREATE TABLE dbo."IncomeDetail" (
    "Id" serial PRIMARY KEY,
    "Amount" numeric(18,2) NOT NULL CHECK ("Amount" > 0),
    "Status" smallint NOT NULL,
    "CreatedBy" varchar(50) NOT NULL,
    "CreationDate" timestamp NOT NULL,
    "ModifiedBy" varchar(50),
    "ModifiedDate" timestamp,
    "AggregateIncomeId" integer NOT NULL REFERENCES dbo."AggregateIncome" ("Id"),
    "IncomeCodeId" integer NOT NULL REFERENCES dbo."IncomeCode" ("Id")
);

CREATE TABLE dbo."PaymentDetail" (
    "Id" serial PRIMARY KEY,
    "BetsId" integer NOT NULL,
    "SecurityCode" integer NOT NULL,
    "Amount" numeric(18,2) NOT NULL CHECK ("Amount" > 0),
    "Status" smallint NOT NULL,
    "CreatedBy" varchar(50) NOT NULL,
    "CreationDate" timestamp NOT NULL,
    "ModifiedBy" varchar(50),
    "ModifiedDate" timestamp,
    "AggregatePaymentId" integer NOT NULL REFERENCES dbo."AggregatePayment" ("Id")
);

CREATE TABLE dbo."Machine" (
    "Id" serial PRIMARY KEY,
    "MachineCode" varchar(20) NOT NULL,
    "Status" smallint NOT NULL,
    "CreatedBy" varchar(50) NOT NULL,
    "CreationDate" timestamp NOT NULL,
    "ModifiedBy" varchar(50),
    "ModifiedDate" timestamp,
    "MachineTypeId" integer NOT NULL REFERENCES dbo."MachineType" ("Id"),
    UNIQUE ("MachineCode")
);

CREATE TABLE dbo."MachineDetail" (
    "Id" serial PRIMARY KEY,
    "Description" varchar(100) NOT NULL,
    "Status" smallint NOT NULL,
    "CreatedBy" varchar(50) NOT NULL,
    "CreationDate" timestamp NOT NULL,
    "ModifiedBy" varchar(50),
    "ModifiedDate" timestamp,
    "MachineId" integer NOT NULL REFERENCES dbo."Machine" ("Id")
);
