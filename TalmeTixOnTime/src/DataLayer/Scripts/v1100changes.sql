-- Version 1.1 keeps passwords as hashes (the upgrade code hashes the stored ones) and the
-- database version in ApplicationInfo.

ALTER TABLE [dbo].[Users] ALTER COLUMN [Password] nvarchar(255) NOT NULL;

CREATE TABLE [dbo].[ApplicationInfo] (
	[DatabaseVersion] int NOT NULL,
	[DefectCheckOffStatusId] int NOT NULL,
	[FeatureCheckOffStatusId] int NOT NULL
);

CREATE PROCEDURE [dbo].[spS_ApplicationInfo_GetDefectCheckOffStatusId]
AS
SELECT DefectCheckOffStatusId FROM [dbo].[ApplicationInfo]
;

CREATE PROCEDURE [dbo].[spS_ApplicationInfo_GetFeatureCheckOffStatusId]
AS
SELECT FeatureCheckOffStatusId FROM [dbo].[ApplicationInfo]
;

CREATE PROCEDURE [dbo].[spU_ApplicationInfo]
	@DefectCheckOffStatusId int = NULL,
	@FeatureCheckOffStatusId int = NULL
AS
UPDATE [dbo].[ApplicationInfo] SET
	DefectCheckOffStatusId = ISNULL(@DefectCheckOffStatusId, DefectCheckOffStatusId),
	FeatureCheckOffStatusId = ISNULL(@FeatureCheckOffStatusId, FeatureCheckOffStatusId)
;
