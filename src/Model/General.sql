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

-- The one settings row the application reads; the transaction server is this machine.
INSERT INTO dbo."Settings" ("TransactionServerIP", "TransactionServerPort", "DirectAuthorizationEnabled", "CreatedBy", "CreationDate")
VALUES ('127.0.0.1', 9000, false, 'setup', now());
