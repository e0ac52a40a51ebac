-- GeneralEntities: the application settings (one row is read).
CREATE SCHEMA IF NOT EXISTS dbo;

CREATE TABLE dbo."Settings" (
    "Id" serial PRIMARY KEY,
    "TransactionServerIP" varchar(50) NOT NULL,
    "TransactionServerPort" integer NOT NULL,
    "DirectAuthorizationEnabled" boolean NOT NULL,
    "CreatedBy" varchar(50) NOT NULL,
    "CreationDate" timestamp NOT NULL,
    "ModifiedBy" varchar(50),
    "ModifiedDate" timestamp
);
