-- The last status type checks off defects and features until an administrator picks others.
INSERT INTO [dbo].[ApplicationInfo] (DatabaseVersion, DefectCheckOffStatusId, FeatureCheckOffStatusId)
	SELECT 1100, ISNULL(MAX(StatusTypeId), 0), ISNULL(MAX(StatusTypeId), 0) FROM [dbo].[StatusTypes];
