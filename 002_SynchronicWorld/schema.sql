-- Synchronic World's tables in Entity Framework's default mapping of the model, and the rows the
-- code needs: EventService reads the statuses Open, Closed and Pending by name.
CREATE SCHEMA dbo;
CREATE TABLE dbo."UserEntities" ("UserId" serial PRIMARY KEY, "Pseudo" text, "Mail" text);
CREATE TABLE dbo."EventTypeEntities" ("EventTypeId" serial PRIMARY KEY, "Name" text);
CREATE TABLE dbo."StatusEntities" ("StatusId" serial PRIMARY KEY, "Name" text);
CREATE TABLE dbo."EventEntities" ("EventId" serial PRIMARY KEY, "Name" text, "Address" text, "Description" text,
    "Date" timestamp NOT NULL,
    "EventType_EventTypeId" int REFERENCES dbo."EventTypeEntities",
    "Status_StatusId" int REFERENCES dbo."StatusEntities");
CREATE TABLE dbo."UserEntityEventEntities" (
    "UserEntity_UserId" int REFERENCES dbo."UserEntities" ON DELETE CASCADE,
    "EventEntity_EventId" int REFERENCES dbo."EventEntities" ON DELETE CASCADE,
    PRIMARY KEY ("UserEntity_UserId", "EventEntity_EventId"));
CREATE TABLE dbo."ContributionTypeEntities" ("ContributionTypeId" serial PRIMARY KEY, "Name" text);
CREATE TABLE dbo."ContributionEntities" ("ContributionId" serial PRIMARY KEY, "Quantity" int NOT NULL,
    "ContributionType_ContributionTypeId" int NOT NULL REFERENCES dbo."ContributionTypeEntities" ON DELETE CASCADE,
    "Event_EventId" int NOT NULL REFERENCES dbo."EventEntities" ON DELETE CASCADE,
    "User_UserId" int NOT NULL REFERENCES dbo."UserEntities" ON DELETE CASCADE);

INSERT INTO dbo."StatusEntities" ("Name") VALUES ('Open'), ('Closed'), ('Pending');
INSERT INTO dbo."EventTypeEntities" ("Name") VALUES ('Concert'), ('Party'), ('Meeting'), ('Sport');
INSERT INTO dbo."ContributionTypeEntities" ("Name") VALUES ('Food'), ('Drinks'), ('Money'), ('Music');
