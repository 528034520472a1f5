-- Tables and stored procedures of a new OnTime database (version 3000).
-- The file is split on semicolons: none may appear inside a statement, literal or comment.
-- In procedure bodies each statement starts a line and its continuation lines are indented.

CREATE TABLE [dbo].[ApplicationInfo] (
	[DatabaseVersion] int NOT NULL,
	[DefectCheckOffStatusId] int NOT NULL,
	[FeatureCheckOffStatusId] int NOT NULL
);

CREATE TABLE [dbo].[Projects] (
	[ProjectId] int IDENTITY (1, 1) NOT NULL PRIMARY KEY,
	[ParentId] int NOT NULL DEFAULT 0,
	[Name] nvarchar(255) NOT NULL,
	[Description] nvarchar(max) NULL,
	[StartDate] datetime NOT NULL DEFAULT '1753-01-01',
	[DueDate] datetime NOT NULL DEFAULT '1753-01-01',
	[IsActive] bit NOT NULL DEFAULT 1
);

CREATE TABLE [dbo].[Defects] (
	[DefectId] int IDENTITY (1, 1) NOT NULL PRIMARY KEY,
	[ProjectId] int NOT NULL,
	[CreatorId] int NOT NULL DEFAULT 0,
	[ReportedById] int NOT NULL DEFAULT 0,
	[AssignedToId] int NOT NULL DEFAULT 0,
	[Name] nvarchar(255) NOT NULL DEFAULT '',
	[Description] nvarchar(max) NOT NULL DEFAULT '',
	[BuildNumber] nvarchar(50) NOT NULL DEFAULT '',
	[DateFound] datetime NOT NULL DEFAULT '1753-01-01',
	[DateFixed] datetime NOT NULL DEFAULT '1753-01-01',
	[BuildNumberOfFix] nvarchar(50) NOT NULL DEFAULT '',
	[PriorityTypeId] int NOT NULL DEFAULT 0,
	[StatusTypeId] int NOT NULL DEFAULT 0,
	[SeverityTypeId] int NOT NULL DEFAULT 0,
	[ReplicationProcedures] nvarchar(max) NOT NULL DEFAULT '',
	[Resolution] nvarchar(max) NOT NULL DEFAULT '',
	[Notes] nvarchar(max) NOT NULL DEFAULT '',
	[EstimatedDuration] real NOT NULL DEFAULT 0,
	[DurationUnitTypeId] int NOT NULL DEFAULT 0,
	[ActualDuration] real NOT NULL DEFAULT 0,
	[ActualUnitTypeId] int NOT NULL DEFAULT 0,
	[LastUpdated] timestamp NOT NULL
);

CREATE TABLE [dbo].[Features] (
	[FeatureId] int IDENTITY (1, 1) NOT NULL PRIMARY KEY,
	[ProjectId] int NOT NULL,
	[CreatorId] int NOT NULL DEFAULT 0,
	[AssignedToId] int NOT NULL DEFAULT 0,
	[RequestedById] int NOT NULL DEFAULT 0,
	[PlannedBuildNumber] nvarchar(50) NOT NULL DEFAULT '',
	[Name] nvarchar(255) NOT NULL DEFAULT '',
	[Description] nvarchar(max) NOT NULL DEFAULT '',
	[Notes] nvarchar(max) NOT NULL DEFAULT '',
	[EstimatedDuration] real NOT NULL DEFAULT 0,
	[DurationUnitTypeId] int NOT NULL DEFAULT 0,
	[ActualDuration] real NOT NULL DEFAULT 0,
	[ActualUnitTypeId] int NOT NULL DEFAULT 0,
	[PriorityTypeId] int NOT NULL DEFAULT 0,
	[StatusTypeId] int NOT NULL DEFAULT 0,
	[PercentComplete] tinyint NOT NULL DEFAULT 0,
	[StartDate] datetime NOT NULL DEFAULT '1753-01-01',
	[DueDate] datetime NOT NULL DEFAULT '1753-01-01',
	[CompletionDate] datetime NOT NULL DEFAULT '1753-01-01',
	[LastUpdated] timestamp NOT NULL
);

CREATE TABLE [dbo].[Attachments] (
	[AttachmentId] int IDENTITY (1, 1) NOT NULL PRIMARY KEY,
	[SourceType] int NOT NULL,
	[SourceId] int NOT NULL,
	[FileName] nvarchar(255) NOT NULL DEFAULT '',
	[FullPath] nvarchar(1000) NOT NULL DEFAULT '',
	[Description] nvarchar(1000) NULL,
	[AttachDate] datetime NOT NULL,
	[StoreInDB] bit NOT NULL DEFAULT 0,
	[FileData] image NULL,
	[CreatedById] int NOT NULL DEFAULT 0
);

CREATE INDEX [IX_Attachments_Source] ON [dbo].[Attachments] ([SourceType], [SourceId]);

CREATE TABLE [dbo].[StatusTypes] (
	[StatusTypeId] int IDENTITY (1, 1) NOT NULL PRIMARY KEY,
	[Name] nvarchar(50) NOT NULL,
	[DisplayOrder] int NOT NULL
);

CREATE TABLE [dbo].[PriorityTypes] (
	[PriorityTypeId] int IDENTITY (1, 1) NOT NULL PRIMARY KEY,
	[Name] nvarchar(50) NOT NULL,
	[DisplayOrder] int NOT NULL
);

CREATE TABLE [dbo].[SeverityTypes] (
	[SeverityTypeId] int IDENTITY (1, 1) NOT NULL PRIMARY KEY,
	[Name] nvarchar(50) NOT NULL,
	[DisplayOrder] int NOT NULL
);

CREATE TABLE [dbo].[TimeUnitTypes] (
	[TimeUnitTypeId] int IDENTITY (1, 1) NOT NULL PRIMARY KEY,
	[Name] nvarchar(50) NOT NULL,
	[Abbreviation] nvarchar(10) NOT NULL DEFAULT '',
	[DisplayOrder] int NOT NULL,
	[ConversionFactor] int NOT NULL
);

CREATE TABLE [dbo].[SecurityRoles] (
	[SecurityRoleId] int IDENTITY (1, 1) NOT NULL PRIMARY KEY,
	[RoleName] nvarchar(100) NOT NULL,
	[IsAdmin] bit NOT NULL DEFAULT 0
);

CREATE TABLE [dbo].[SecurityFeatures] (
	[SecurityFeatureId] int NOT NULL PRIMARY KEY,
	[FeatureName] nvarchar(100) NOT NULL,
	[Description] nvarchar(255) NOT NULL DEFAULT ''
);

CREATE TABLE [dbo].[SecurityRoleFeatures] (
	[SecurityRoleId] int NOT NULL,
	[SecurityFeatureId] int NOT NULL,
	CONSTRAINT [PK_SecurityRoleFeatures] PRIMARY KEY ([SecurityRoleId], [SecurityFeatureId])
);

CREATE TABLE [dbo].[Users] (
	[UserId] int IDENTITY (1, 1) NOT NULL PRIMARY KEY,
	[FirstName] nvarchar(50) NOT NULL DEFAULT '',
	[LastName] nvarchar(50) NOT NULL DEFAULT '',
	[Email] nvarchar(255) NOT NULL DEFAULT '',
	[LoginId] nvarchar(50) NOT NULL DEFAULT '',
	[Password] nvarchar(255) NOT NULL DEFAULT '',
	[WindowsId] nvarchar(255) NOT NULL DEFAULT '',
	[UseWindowsAuth] bit NOT NULL DEFAULT 0,
	[BuiltInAccount] bit NOT NULL DEFAULT 0,
	[IsActive] bit NOT NULL DEFAULT 1,
	[SecurityRoleId] int NOT NULL,
	[SettingsXml] nvarchar(max) NOT NULL DEFAULT ''
);

CREATE TABLE [dbo].[Filters] (
	[FilterId] int IDENTITY (1, 1) NOT NULL PRIMARY KEY,
	[Name] nvarchar(100) NOT NULL,
	[UserId] int NOT NULL,
	[Private] bit NOT NULL DEFAULT 0,
	[FilterType] int NOT NULL
);

CREATE TABLE [dbo].[FilterConditions] (
	[FilterConditionId] int IDENTITY (1, 1) NOT NULL PRIMARY KEY,
	[FilterId] int NOT NULL,
	[FilterableColumnId] int NOT NULL,
	[FilterOperatorId] int NOT NULL,
	[FilterValue1] nvarchar(4000) NOT NULL DEFAULT '',
	[FilterValue2] nvarchar(255) NOT NULL DEFAULT '',
	[OpenParenthesis] nvarchar(10) NOT NULL DEFAULT '',
	[CloseParenthesis] nvarchar(10) NOT NULL DEFAULT '',
	[ConditionOrder] int NOT NULL,
	[IsAnd] bit NOT NULL DEFAULT 1
);

CREATE TABLE [dbo].[FilterableColumns] (
	[FilterableColumnId] int NOT NULL PRIMARY KEY,
	[FilterType] int NOT NULL,
	[ResourceName] nvarchar(100) NOT NULL,
	[DatabaseField] nvarchar(100) NOT NULL,
	[ColumnType] int NOT NULL,
	[ListValueColumn] nvarchar(100) NOT NULL DEFAULT '',
	[ListDisplayColumn] nvarchar(100) NOT NULL DEFAULT '',
	[ListSelectSproc] nvarchar(100) NOT NULL DEFAULT ''
);

CREATE TABLE [dbo].[FilterOperators] (
	[FilterOperatorId] int NOT NULL PRIMARY KEY,
	[ColumnType] int NOT NULL,
	[Operator] nvarchar(20) NOT NULL,
	[ResourceName] nvarchar(100) NOT NULL
);

CREATE TABLE [dbo].[NotificationSettings] (
	[NotificationSettingsId] int NOT NULL PRIMARY KEY,
	[DefectCreatedNotifyReportedBy] bit NOT NULL,
	[DefectCreatedNotifyAssignee] bit NOT NULL,
	[DefectChangedNotifyReportedBy] bit NOT NULL,
	[DefectChangedNotifyAssignee] bit NOT NULL,
	[DefectDeletedNotifyReportedBy] bit NOT NULL,
	[DefectDeletedNotifyAssignee] bit NOT NULL,
	[FeatureCreatedNotifyRequestedBy] bit NOT NULL,
	[FeatureCreatedNotifyAssignee] bit NOT NULL,
	[FeatureChangedNotifyRequestedBy] bit NOT NULL,
	[FeatureChangedNotifyAssignee] bit NOT NULL,
	[FeatureDeletedNotifyRequestedBy] bit NOT NULL,
	[FeatureDeletedNotifyAssignee] bit NOT NULL,
	[DoNotNotifyCauser] bit NOT NULL,
	[MailFormat] int NOT NULL,
	[SmtpServer] nvarchar(255) NOT NULL DEFAULT '',
	[SmtpRequiresAuth] bit NOT NULL,
	[SmtpUserId] nvarchar(255) NOT NULL DEFAULT '',
	[SmtpPassword] nvarchar(255) NOT NULL DEFAULT '',
	[SmtpFromEmail] nvarchar(255) NOT NULL DEFAULT '',
	[IncludeWebLink] bit NOT NULL,
	[WebLinkBaseURL] nvarchar(1000) NOT NULL DEFAULT ''
);

-- Application information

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

-- Projects

CREATE PROCEDURE [dbo].[spS_Projects]
	@ProjectId int = NULL
AS
SELECT * FROM [dbo].[Projects]
	WHERE @ProjectId IS NULL OR ProjectId = @ProjectId
;

CREATE PROCEDURE [dbo].[spI_Projects]
	@ProjectId int OUTPUT,
	@ParentId int,
	@Name nvarchar(255),
	@Description nvarchar(max),
	@StartDate datetime,
	@DueDate datetime,
	@IsActive bit
AS
INSERT INTO [dbo].[Projects] (ParentId, Name, Description, StartDate, DueDate, IsActive)
	VALUES (@ParentId, ISNULL(@Name, ''), @Description, @StartDate, @DueDate, @IsActive)
SET @ProjectId = SCOPE_IDENTITY()
;

CREATE PROCEDURE [dbo].[spU_Projects]
	@ProjectId int,
	@ParentId int,
	@Name nvarchar(255),
	@Description nvarchar(max),
	@StartDate datetime,
	@DueDate datetime,
	@IsActive bit
AS
UPDATE [dbo].[Projects] SET ParentId = @ParentId, Name = ISNULL(@Name, ''), Description = @Description,
	StartDate = @StartDate, DueDate = @DueDate, IsActive = @IsActive
	WHERE ProjectId = @ProjectId
;

-- A project goes with its defects, features and their attachments.
CREATE PROCEDURE [dbo].[spD_Projects]
	@ProjectId int
AS
DELETE FROM [dbo].[Attachments]
	WHERE SourceType = 0 AND SourceId IN (SELECT DefectId FROM [dbo].[Defects] WHERE ProjectId = @ProjectId)
DELETE FROM [dbo].[Attachments]
	WHERE SourceType = 1 AND SourceId IN (SELECT FeatureId FROM [dbo].[Features] WHERE ProjectId = @ProjectId)
DELETE FROM [dbo].[Defects] WHERE ProjectId = @ProjectId
DELETE FROM [dbo].[Features] WHERE ProjectId = @ProjectId
DELETE FROM [dbo].[Projects] WHERE ProjectId = @ProjectId
;

-- Minutes are the estimates times the minutes per time unit. The remaining work of features
-- follows their percent complete.
CREATE PROCEDURE [dbo].[spS_Projects_Summary]
AS
SELECT p.ProjectId, p.ParentId, p.Name AS ProjectName,
	(SELECT COUNT(*) FROM [dbo].[Defects] d WHERE d.ProjectId = p.ProjectId) AS DefectCount,
	(SELECT COUNT(*) FROM [dbo].[Defects] d WHERE d.ProjectId = p.ProjectId
		AND d.StatusTypeId <> a.DefectCheckOffStatusId) AS OpenDefectCount,
	(SELECT ISNULL(SUM(d.EstimatedDuration * t.ConversionFactor), 0) FROM [dbo].[Defects] d
		LEFT JOIN [dbo].[TimeUnitTypes] t ON t.TimeUnitTypeId = d.DurationUnitTypeId
		WHERE d.ProjectId = p.ProjectId) AS DefectEstimatedMinutes,
	(SELECT ISNULL(SUM(d.EstimatedDuration * t.ConversionFactor), 0) FROM [dbo].[Defects] d
		LEFT JOIN [dbo].[TimeUnitTypes] t ON t.TimeUnitTypeId = d.DurationUnitTypeId
		WHERE d.ProjectId = p.ProjectId AND d.StatusTypeId <> a.DefectCheckOffStatusId) AS DefectRemainingMinutes,
	(SELECT COUNT(*) FROM [dbo].[Features] f WHERE f.ProjectId = p.ProjectId) AS FeatureCount,
	(SELECT COUNT(*) FROM [dbo].[Features] f WHERE f.ProjectId = p.ProjectId
		AND f.StatusTypeId <> a.FeatureCheckOffStatusId) AS OpenFeatureCount,
	(SELECT ISNULL(SUM(f.EstimatedDuration * t.ConversionFactor), 0) FROM [dbo].[Features] f
		LEFT JOIN [dbo].[TimeUnitTypes] t ON t.TimeUnitTypeId = f.DurationUnitTypeId
		WHERE f.ProjectId = p.ProjectId) AS FeatureEstimatedMinutes,
	(SELECT ISNULL(SUM(f.EstimatedDuration * t.ConversionFactor * (100 - f.PercentComplete) / 100), 0) FROM [dbo].[Features] f
		LEFT JOIN [dbo].[TimeUnitTypes] t ON t.TimeUnitTypeId = f.DurationUnitTypeId
		WHERE f.ProjectId = p.ProjectId) AS FeatureRemainingMinutes
	FROM [dbo].[Projects] p CROSS JOIN [dbo].[ApplicationInfo] a
	ORDER BY p.Name
;

-- Defects

CREATE PROCEDURE [dbo].[spS_Defects]
	@DefectId int = NULL
AS
SELECT * FROM [dbo].[Defects]
	WHERE @DefectId IS NULL OR DefectId = @DefectId
;

CREATE PROCEDURE [dbo].[spS_Defects_WithNames]
AS
SELECT d.*, p.Name AS ProjectName,
	r.FirstName + ' ' + r.LastName AS ReportedByName,
	u.FirstName + ' ' + u.LastName AS AssignedToName,
	sv.Name AS Severity, sv.DisplayOrder AS SeverityDisplayOrder,
	st.Name AS Status, st.DisplayOrder AS StatusDisplayOrder,
	pr.Name AS Priority, pr.DisplayOrder AS PriorityDisplayOrder,
	d.EstimatedDuration * et.ConversionFactor AS DurationMinutes,
	d.ActualDuration * au.ConversionFactor AS ActualMinutes
	FROM [dbo].[Defects] d
	LEFT JOIN [dbo].[Projects] p ON p.ProjectId = d.ProjectId
	LEFT JOIN [dbo].[Users] r ON r.UserId = d.ReportedById
	LEFT JOIN [dbo].[Users] u ON u.UserId = d.AssignedToId
	LEFT JOIN [dbo].[SeverityTypes] sv ON sv.SeverityTypeId = d.SeverityTypeId
	LEFT JOIN [dbo].[StatusTypes] st ON st.StatusTypeId = d.StatusTypeId
	LEFT JOIN [dbo].[PriorityTypes] pr ON pr.PriorityTypeId = d.PriorityTypeId
	LEFT JOIN [dbo].[TimeUnitTypes] et ON et.TimeUnitTypeId = d.DurationUnitTypeId
	LEFT JOIN [dbo].[TimeUnitTypes] au ON au.TimeUnitTypeId = d.ActualUnitTypeId
;

CREATE PROCEDURE [dbo].[spI_Defects]
	@DefectId int OUTPUT,
	@ProjectId int,
	@CreatorId int,
	@ReportedById int,
	@AssignedToId int,
	@Name nvarchar(255),
	@Description nvarchar(max),
	@BuildNumber nvarchar(50),
	@DateFound datetime,
	@DateFixed datetime,
	@BuildNumberOfFix nvarchar(50),
	@PriorityTypeId int,
	@StatusTypeId int,
	@SeverityTypeId int,
	@ReplicationProcedures nvarchar(max),
	@Resolution nvarchar(max),
	@Notes nvarchar(max),
	@EstimatedDuration real,
	@DurationUnitTypeId int,
	@ActualDuration real,
	@ActualUnitTypeId int
AS
INSERT INTO [dbo].[Defects] (ProjectId, CreatorId, ReportedById, AssignedToId, Name, Description,
		BuildNumber, DateFound, DateFixed, BuildNumberOfFix, PriorityTypeId, StatusTypeId, SeverityTypeId,
		ReplicationProcedures, Resolution, Notes, EstimatedDuration, DurationUnitTypeId, ActualDuration, ActualUnitTypeId)
	VALUES (@ProjectId, @CreatorId, @ReportedById, @AssignedToId, ISNULL(@Name, ''), ISNULL(@Description, ''),
		ISNULL(@BuildNumber, ''), @DateFound, @DateFixed, ISNULL(@BuildNumberOfFix, ''), @PriorityTypeId, @StatusTypeId, @SeverityTypeId,
		ISNULL(@ReplicationProcedures, ''), ISNULL(@Resolution, ''), ISNULL(@Notes, ''), @EstimatedDuration, @DurationUnitTypeId, @ActualDuration, @ActualUnitTypeId)
SET @DefectId = SCOPE_IDENTITY()
;

-- A NULL @LastUpdated forces the update. Otherwise no row changes when another user saved the
-- defect since it was read, and the caller sees a count of 0.
CREATE PROCEDURE [dbo].[spU_Defects]
	@DefectId int,
	@ProjectId int,
	@CreatorId int,
	@ReportedById int,
	@AssignedToId int,
	@Name nvarchar(255),
	@Description nvarchar(max),
	@BuildNumber nvarchar(50),
	@DateFound datetime,
	@DateFixed datetime,
	@BuildNumberOfFix nvarchar(50),
	@PriorityTypeId int,
	@StatusTypeId int,
	@SeverityTypeId int,
	@ReplicationProcedures nvarchar(max),
	@Resolution nvarchar(max),
	@Notes nvarchar(max),
	@EstimatedDuration real,
	@DurationUnitTypeId int,
	@ActualDuration real,
	@ActualUnitTypeId int,
	@LastUpdated binary(8) = NULL
AS
UPDATE [dbo].[Defects] SET ProjectId = @ProjectId, CreatorId = @CreatorId, ReportedById = @ReportedById,
	AssignedToId = @AssignedToId, Name = ISNULL(@Name, ''), Description = ISNULL(@Description, ''),
	BuildNumber = ISNULL(@BuildNumber, ''), DateFound = @DateFound, DateFixed = @DateFixed,
	BuildNumberOfFix = ISNULL(@BuildNumberOfFix, ''), PriorityTypeId = @PriorityTypeId, StatusTypeId = @StatusTypeId,
	SeverityTypeId = @SeverityTypeId, ReplicationProcedures = ISNULL(@ReplicationProcedures, ''),
	Resolution = ISNULL(@Resolution, ''), Notes = ISNULL(@Notes, ''), EstimatedDuration = @EstimatedDuration,
	DurationUnitTypeId = @DurationUnitTypeId, ActualDuration = @ActualDuration, ActualUnitTypeId = @ActualUnitTypeId
	WHERE DefectId = @DefectId AND (@LastUpdated IS NULL OR LastUpdated = @LastUpdated)
;

CREATE PROCEDURE [dbo].[spD_Defects]
	@DefectId int
AS
DELETE FROM [dbo].[Defects] WHERE DefectId = @DefectId
;

-- Features

CREATE PROCEDURE [dbo].[spS_Features]
	@FeatureId int = NULL
AS
SELECT * FROM [dbo].[Features]
	WHERE @FeatureId IS NULL OR FeatureId = @FeatureId
;

CREATE PROCEDURE [dbo].[spS_Features_WithNames]
AS
SELECT f.*, p.Name AS ProjectName,
	r.FirstName + ' ' + r.LastName AS RequestedByName,
	u.FirstName + ' ' + u.LastName AS AssignedToName,
	st.Name AS Status, st.DisplayOrder AS StatusDisplayOrder,
	pr.Name AS Priority, pr.DisplayOrder AS PriorityDisplayOrder,
	f.EstimatedDuration * et.ConversionFactor AS DurationMinutes,
	f.ActualDuration * au.ConversionFactor AS ActualMinutes
	FROM [dbo].[Features] f
	LEFT JOIN [dbo].[Projects] p ON p.ProjectId = f.ProjectId
	LEFT JOIN [dbo].[Users] r ON r.UserId = f.RequestedById
	LEFT JOIN [dbo].[Users] u ON u.UserId = f.AssignedToId
	LEFT JOIN [dbo].[StatusTypes] st ON st.StatusTypeId = f.StatusTypeId
	LEFT JOIN [dbo].[PriorityTypes] pr ON pr.PriorityTypeId = f.PriorityTypeId
	LEFT JOIN [dbo].[TimeUnitTypes] et ON et.TimeUnitTypeId = f.DurationUnitTypeId
	LEFT JOIN [dbo].[TimeUnitTypes] au ON au.TimeUnitTypeId = f.ActualUnitTypeId
;

CREATE PROCEDURE [dbo].[spI_Features]
	@FeatureId int OUTPUT,
	@ProjectId int,
	@CreatorId int,
	@AssignedToId int,
	@PlannedBuildNumber nvarchar(50),
	@Name nvarchar(255),
	@Description nvarchar(max),
	@EstimatedDuration real,
	@DurationUnitTypeId int,
	@PriorityTypeId int,
	@StatusTypeId int,
	@PercentComplete tinyint,
	@StartDate datetime,
	@DueDate datetime,
	@Notes nvarchar(max),
	@RequestedById int,
	@ActualDuration real,
	@ActualUnitTypeId int,
	@CompletionDate datetime
AS
INSERT INTO [dbo].[Features] (ProjectId, CreatorId, AssignedToId, PlannedBuildNumber, Name, Description,
		EstimatedDuration, DurationUnitTypeId, PriorityTypeId, StatusTypeId, PercentComplete, StartDate, DueDate,
		Notes, RequestedById, ActualDuration, ActualUnitTypeId, CompletionDate)
	VALUES (@ProjectId, @CreatorId, @AssignedToId, ISNULL(@PlannedBuildNumber, ''), ISNULL(@Name, ''), ISNULL(@Description, ''),
		@EstimatedDuration, @DurationUnitTypeId, @PriorityTypeId, @StatusTypeId, @PercentComplete, @StartDate, @DueDate,
		ISNULL(@Notes, ''), @RequestedById, @ActualDuration, @ActualUnitTypeId, @CompletionDate)
SET @FeatureId = SCOPE_IDENTITY()
;

-- As spU_Defects: a NULL @LastUpdated forces the update.
CREATE PROCEDURE [dbo].[spU_Features]
	@FeatureId int,
	@ProjectId int,
	@CreatorId int,
	@AssignedToId int,
	@PlannedBuildNumber nvarchar(50),
	@Name nvarchar(255),
	@Description nvarchar(max),
	@EstimatedDuration real,
	@DurationUnitTypeId int,
	@PriorityTypeId int,
	@StatusTypeId int,
	@PercentComplete tinyint,
	@StartDate datetime,
	@DueDate datetime,
	@Notes nvarchar(max),
	@RequestedById int,
	@ActualDuration real,
	@ActualUnitTypeId int,
	@CompletionDate datetime,
	@LastUpdated binary(8) = NULL
AS
UPDATE [dbo].[Features] SET ProjectId = @ProjectId, CreatorId = @CreatorId, AssignedToId = @AssignedToId,
	PlannedBuildNumber = ISNULL(@PlannedBuildNumber, ''), Name = ISNULL(@Name, ''), Description = ISNULL(@Description, ''),
	EstimatedDuration = @EstimatedDuration, DurationUnitTypeId = @DurationUnitTypeId, PriorityTypeId = @PriorityTypeId,
	StatusTypeId = @StatusTypeId, PercentComplete = @PercentComplete, StartDate = @StartDate, DueDate = @DueDate,
	Notes = ISNULL(@Notes, ''), RequestedById = @RequestedById, ActualDuration = @ActualDuration,
	ActualUnitTypeId = @ActualUnitTypeId, CompletionDate = @CompletionDate
	WHERE FeatureId = @FeatureId AND (@LastUpdated IS NULL OR LastUpdated = @LastUpdated)
;

CREATE PROCEDURE [dbo].[spD_Features]
	@FeatureId int
AS
DELETE FROM [dbo].[Features] WHERE FeatureId = @FeatureId
;

-- Attachments, by id or by their defect (SourceType 0) or feature (SourceType 1)

CREATE PROCEDURE [dbo].[spS_Attachments]
	@AttachmentId int = NULL,
	@SourceType int = NULL,
	@SourceId int = NULL
AS
SELECT * FROM [dbo].[Attachments]
	WHERE AttachmentId = @AttachmentId
		OR (@AttachmentId IS NULL AND SourceType = @SourceType AND SourceId = @SourceId)
	ORDER BY AttachDate
;

CREATE PROCEDURE [dbo].[spI_Attachments]
	@AttachmentId int OUTPUT,
	@AttachDate datetime,
	@Description nvarchar(1000),
	@FileData image,
	@FileName nvarchar(255),
	@FullPath nvarchar(1000),
	@SourceId int,
	@SourceType int,
	@StoreInDB bit,
	@CreatedById int
AS
INSERT INTO [dbo].[Attachments] (AttachDate, Description, FileData, FileName, FullPath, SourceId, SourceType, StoreInDB, CreatedById)
	VALUES (@AttachDate, @Description, @FileData, ISNULL(@FileName, ''), ISNULL(@FullPath, ''), @SourceId, @SourceType, @StoreInDB, @CreatedById)
SET @AttachmentId = SCOPE_IDENTITY()
;

CREATE PROCEDURE [dbo].[spU_Attachments]
	@AttachmentId int,
	@AttachDate datetime,
	@Description nvarchar(1000),
	@FileData image,
	@FileName nvarchar(255),
	@FullPath nvarchar(1000),
	@SourceId int,
	@SourceType int,
	@StoreInDB bit,
	@CreatedById int
AS
UPDATE [dbo].[Attachments] SET AttachDate = @AttachDate, Description = @Description, FileData = @FileData,
	FileName = ISNULL(@FileName, ''), FullPath = ISNULL(@FullPath, ''), SourceId = @SourceId, SourceType = @SourceType,
	StoreInDB = @StoreInDB, CreatedById = @CreatedById
	WHERE AttachmentId = @AttachmentId
;

CREATE PROCEDURE [dbo].[spD_Attachments]
	@AttachmentId int = NULL,
	@SourceType int = NULL,
	@SourceId int = NULL
AS
DELETE FROM [dbo].[Attachments]
	WHERE AttachmentId = @AttachmentId
		OR (@AttachmentId IS NULL AND SourceType = @SourceType AND SourceId = @SourceId)
;

-- List types

CREATE PROCEDURE [dbo].[spS_StatusTypes]
	@StatusTypeId int = NULL
AS
SELECT * FROM [dbo].[StatusTypes]
	WHERE @StatusTypeId IS NULL OR StatusTypeId = @StatusTypeId
	ORDER BY DisplayOrder
;

CREATE PROCEDURE [dbo].[spI_StatusTypes]
	@StatusTypeId int OUTPUT,
	@Name nvarchar(50),
	@DisplayOrder int
AS
INSERT INTO [dbo].[StatusTypes] (Name, DisplayOrder) VALUES (ISNULL(@Name, ''), @DisplayOrder)
SET @StatusTypeId = SCOPE_IDENTITY()
;

CREATE PROCEDURE [dbo].[spU_StatusTypes]
	@StatusTypeId int,
	@Name nvarchar(50),
	@DisplayOrder int
AS
UPDATE [dbo].[StatusTypes] SET Name = ISNULL(@Name, ''), DisplayOrder = @DisplayOrder
	WHERE StatusTypeId = @StatusTypeId
;

CREATE PROCEDURE [dbo].[spD_StatusTypes]
	@StatusTypeId int
AS
DELETE FROM [dbo].[StatusTypes] WHERE StatusTypeId = @StatusTypeId
;

CREATE PROCEDURE [dbo].[spS_StatusTypes_NextDisplayOrder]
AS
SELECT ISNULL(MAX(DisplayOrder), 0) + 1 FROM [dbo].[StatusTypes]
;

CREATE PROCEDURE [dbo].[spS_PriorityTypes]
	@PriorityTypeId int = NULL
AS
SELECT * FROM [dbo].[PriorityTypes]
	WHERE @PriorityTypeId IS NULL OR PriorityTypeId = @PriorityTypeId
	ORDER BY DisplayOrder
;

CREATE PROCEDURE [dbo].[spI_PriorityTypes]
	@PriorityTypeId int OUTPUT,
	@Name nvarchar(50),
	@DisplayOrder int
AS
INSERT INTO [dbo].[PriorityTypes] (Name, DisplayOrder) VALUES (ISNULL(@Name, ''), @DisplayOrder)
SET @PriorityTypeId = SCOPE_IDENTITY()
;

CREATE PROCEDURE [dbo].[spU_PriorityTypes]
	@PriorityTypeId int,
	@Name nvarchar(50),
	@DisplayOrder int
AS
UPDATE [dbo].[PriorityTypes] SET Name = ISNULL(@Name, ''), DisplayOrder = @DisplayOrder
	WHERE PriorityTypeId = @PriorityTypeId
;

CREATE PROCEDURE [dbo].[spD_PriorityTypes]
	@PriorityTypeId int
AS
DELETE FROM [dbo].[PriorityTypes] WHERE PriorityTypeId = @PriorityTypeId
;

CREATE PROCEDURE [dbo].[spS_PriorityTypes_NextDisplayOrder]
AS
SELECT ISNULL(MAX(DisplayOrder), 0) + 1 FROM [dbo].[PriorityTypes]
;

CREATE PROCEDURE [dbo].[spS_SeverityTypes]
	@SeverityTypeId int = NULL
AS
SELECT * FROM [dbo].[SeverityTypes]
	WHERE @SeverityTypeId IS NULL OR SeverityTypeId = @SeverityTypeId
	ORDER BY DisplayOrder
;

CREATE PROCEDURE [dbo].[spI_SeverityTypes]
	@SeverityTypeId int OUTPUT,
	@Name nvarchar(50),
	@DisplayOrder int
AS
INSERT INTO [dbo].[SeverityTypes] (Name, DisplayOrder) VALUES (ISNULL(@Name, ''), @DisplayOrder)
SET @SeverityTypeId = SCOPE_IDENTITY()
;

CREATE PROCEDURE [dbo].[spU_SeverityTypes]
	@SeverityTypeId int,
	@Name nvarchar(50),
	@DisplayOrder int
AS
UPDATE [dbo].[SeverityTypes] SET Name = ISNULL(@Name, ''), DisplayOrder = @DisplayOrder
	WHERE SeverityTypeId = @SeverityTypeId
;

CREATE PROCEDURE [dbo].[spD_SeverityTypes]
	@SeverityTypeId int
AS
DELETE FROM [dbo].[SeverityTypes] WHERE SeverityTypeId = @SeverityTypeId
;

CREATE PROCEDURE [dbo].[spS_SeverityTypes_NextDisplayOrder]
AS
SELECT ISNULL(MAX(DisplayOrder), 0) + 1 FROM [dbo].[SeverityTypes]
;

CREATE PROCEDURE [dbo].[spS_TimeUnitTypes]
	@TimeUnitTypeId int = NULL
AS
SELECT * FROM [dbo].[TimeUnitTypes]
	WHERE @TimeUnitTypeId IS NULL OR TimeUnitTypeId = @TimeUnitTypeId
	ORDER BY DisplayOrder
;

CREATE PROCEDURE [dbo].[spI_TimeUnitTypes]
	@TimeUnitTypeId int OUTPUT,
	@Name nvarchar(50),
	@DisplayOrder int,
	@Abbreviation nvarchar(10),
	@ConversionFactor int
AS
INSERT INTO [dbo].[TimeUnitTypes] (Name, DisplayOrder, Abbreviation, ConversionFactor)
	VALUES (ISNULL(@Name, ''), @DisplayOrder, ISNULL(@Abbreviation, ''), @ConversionFactor)
SET @TimeUnitTypeId = SCOPE_IDENTITY()
;

CREATE PROCEDURE [dbo].[spU_TimeUnitTypes]
	@TimeUnitTypeId int,
	@Name nvarchar(50),
	@DisplayOrder int,
	@Abbreviation nvarchar(10),
	@ConversionFactor int
AS
UPDATE [dbo].[TimeUnitTypes] SET Name = ISNULL(@Name, ''), DisplayOrder = @DisplayOrder,
	Abbreviation = ISNULL(@Abbreviation, ''), ConversionFactor = @ConversionFactor
	WHERE TimeUnitTypeId = @TimeUnitTypeId
;

CREATE PROCEDURE [dbo].[spD_TimeUnitTypes]
	@TimeUnitTypeId int
AS
DELETE FROM [dbo].[TimeUnitTypes] WHERE TimeUnitTypeId = @TimeUnitTypeId
;

-- Users

CREATE PROCEDURE [dbo].[spS_Users]
	@UserId int = NULL
AS
SELECT u.*, r.RoleName FROM [dbo].[Users] u
	LEFT JOIN [dbo].[SecurityRoles] r ON r.SecurityRoleId = u.SecurityRoleId
	WHERE @UserId IS NULL OR u.UserId = @UserId
;

CREATE PROCEDURE [dbo].[spS_Users_ByLoginId]
	@LoginId nvarchar(50)
AS
SELECT * FROM [dbo].[Users] WHERE LoginId = @LoginId
;

CREATE PROCEDURE [dbo].[spS_Users_ByWindowsId]
	@WindowsId nvarchar(255)
AS
SELECT * FROM [dbo].[Users] WHERE WindowsId = @WindowsId
;

CREATE PROCEDURE [dbo].[spS_Users_Names]
AS
SELECT UserId, FirstName + ' ' + LastName AS Name FROM [dbo].[Users]
	ORDER BY FirstName, LastName
;

CREATE PROCEDURE [dbo].[spI_Users]
	@UserId int OUTPUT,
	@FirstName nvarchar(50),
	@LastName nvarchar(50),
	@Email nvarchar(255),
	@LoginId nvarchar(50),
	@Password nvarchar(255),
	@WindowsId nvarchar(255),
	@UseWindowsAuth bit,
	@BuiltInAccount bit,
	@SettingsXml nvarchar(max),
	@IsActive bit,
	@SecurityRoleId int
AS
INSERT INTO [dbo].[Users] (FirstName, LastName, Email, LoginId, Password, WindowsId, UseWindowsAuth,
		BuiltInAccount, SettingsXml, IsActive, SecurityRoleId)
	VALUES (ISNULL(@FirstName, ''), ISNULL(@LastName, ''), ISNULL(@Email, ''), ISNULL(@LoginId, ''), ISNULL(@Password, ''),
		ISNULL(@WindowsId, ''), @UseWindowsAuth, @BuiltInAccount, ISNULL(@SettingsXml, ''), @IsActive, @SecurityRoleId)
SET @UserId = SCOPE_IDENTITY()
;

-- A NULL value keeps the column as it is (UpdateUserSettings sends only the settings).
CREATE PROCEDURE [dbo].[spU_Users]
	@UserId int,
	@FirstName nvarchar(50) = NULL,
	@LastName nvarchar(50) = NULL,
	@Email nvarchar(255) = NULL,
	@LoginId nvarchar(50) = NULL,
	@Password nvarchar(255) = NULL,
	@WindowsId nvarchar(255) = NULL,
	@UseWindowsAuth bit = NULL,
	@BuiltInAccount bit = NULL,
	@SettingsXml nvarchar(max) = NULL,
	@IsActive bit = NULL,
	@SecurityRoleId int = NULL
AS
UPDATE [dbo].[Users] SET FirstName = ISNULL(@FirstName, FirstName), LastName = ISNULL(@LastName, LastName),
	Email = ISNULL(@Email, Email), LoginId = ISNULL(@LoginId, LoginId), Password = ISNULL(@Password, Password),
	WindowsId = ISNULL(@WindowsId, WindowsId), UseWindowsAuth = ISNULL(@UseWindowsAuth, UseWindowsAuth),
	BuiltInAccount = ISNULL(@BuiltInAccount, BuiltInAccount), SettingsXml = ISNULL(@SettingsXml, SettingsXml),
	IsActive = ISNULL(@IsActive, IsActive), SecurityRoleId = ISNULL(@SecurityRoleId, SecurityRoleId)
	WHERE UserId = @UserId
;

CREATE PROCEDURE [dbo].[spD_Users]
	@UserId int
AS
DELETE FROM [dbo].[Users] WHERE UserId = @UserId
;

-- Security

CREATE PROCEDURE [dbo].[spS_SecurityRoles]
	@SecurityRoleId int = NULL
AS
SELECT * FROM [dbo].[SecurityRoles]
	WHERE @SecurityRoleId IS NULL OR SecurityRoleId = @SecurityRoleId
	ORDER BY RoleName
;

CREATE PROCEDURE [dbo].[spI_SecurityRoles]
	@SecurityRoleId int OUTPUT,
	@IsAdmin bit,
	@RoleName nvarchar(100)
AS
INSERT INTO [dbo].[SecurityRoles] (IsAdmin, RoleName) VALUES (@IsAdmin, ISNULL(@RoleName, ''))
SET @SecurityRoleId = SCOPE_IDENTITY()
;

CREATE PROCEDURE [dbo].[spU_SecurityRoles]
	@SecurityRoleId int,
	@IsAdmin bit,
	@RoleName nvarchar(100)
AS
UPDATE [dbo].[SecurityRoles] SET IsAdmin = @IsAdmin, RoleName = ISNULL(@RoleName, '')
	WHERE SecurityRoleId = @SecurityRoleId
;

CREATE PROCEDURE [dbo].[spD_SecurityRoles]
	@SecurityRoleId int
AS
DELETE FROM [dbo].[SecurityRoleFeatures] WHERE SecurityRoleId = @SecurityRoleId
DELETE FROM [dbo].[SecurityRoles] WHERE SecurityRoleId = @SecurityRoleId
;

CREATE PROCEDURE [dbo].[spS_SecurityRole_IsUsed]
	@SecurityRoleId int
AS
SELECT CAST(CASE WHEN EXISTS (SELECT * FROM [dbo].[Users] WHERE SecurityRoleId = @SecurityRoleId) THEN 1 ELSE 0 END AS bit)
;

CREATE PROCEDURE [dbo].[spS_SecurityFeatures]
	@SecurityFeatureId int = NULL
AS
SELECT * FROM [dbo].[SecurityFeatures]
	WHERE @SecurityFeatureId IS NULL OR SecurityFeatureId = @SecurityFeatureId
	ORDER BY SecurityFeatureId
;

CREATE PROCEDURE [dbo].[spS_SecurityFeatures_WithRoleAccessInfo]
	@SecurityRoleId int
AS
SELECT f.SecurityFeatureId, f.FeatureName, f.Description,
	CAST(CASE WHEN EXISTS (SELECT * FROM [dbo].[SecurityRoleFeatures] rf WHERE rf.SecurityRoleId = @SecurityRoleId
		AND rf.SecurityFeatureId = f.SecurityFeatureId) THEN 1 ELSE 0 END AS bit) AS HasAccess
	FROM [dbo].[SecurityFeatures] f
	ORDER BY f.SecurityFeatureId
;

CREATE PROCEDURE [dbo].[spS_SecurityRoleFeatures]
	@SecurityRoleId int = NULL,
	@SecurityFeatureId int = NULL
AS
SELECT * FROM [dbo].[SecurityRoleFeatures]
	WHERE (@SecurityRoleId IS NULL OR SecurityRoleId = @SecurityRoleId)
		AND (@SecurityFeatureId IS NULL OR SecurityFeatureId = @SecurityFeatureId)
	ORDER BY SecurityFeatureId
;

CREATE PROCEDURE [dbo].[spI_SecurityRoleFeatures]
	@SecurityRoleId int,
	@SecurityFeatureId int
AS
INSERT INTO [dbo].[SecurityRoleFeatures] (SecurityRoleId, SecurityFeatureId) VALUES (@SecurityRoleId, @SecurityFeatureId)
;

-- Without a feature id every grant of the role goes.
CREATE PROCEDURE [dbo].[spD_SecurityRoleFeatures]
	@SecurityRoleId int,
	@SecurityFeatureId int = NULL
AS
DELETE FROM [dbo].[SecurityRoleFeatures]
	WHERE SecurityRoleId = @SecurityRoleId AND (@SecurityFeatureId IS NULL OR SecurityFeatureId = @SecurityFeatureId)
;

-- Saved filters. A user sees his own filters and the public ones.

CREATE PROCEDURE [dbo].[spS_Filters]
	@FilterId int = NULL,
	@FilterType int = NULL,
	@UserId int = NULL
AS
SELECT f.*, u.FirstName + ' ' + u.LastName AS CreatorName FROM [dbo].[Filters] f
	LEFT JOIN [dbo].[Users] u ON u.UserId = f.UserId
	WHERE (@FilterId IS NULL OR f.FilterId = @FilterId)
		AND (@FilterType IS NULL OR f.FilterType = @FilterType)
		AND (@UserId IS NULL OR f.UserId = @UserId OR f.Private = 0)
	ORDER BY f.Name
;

CREATE PROCEDURE [dbo].[spI_Filters]
	@FilterId int OUTPUT,
	@Name nvarchar(100),
	@UserId int,
	@Private bit,
	@FilterType int
AS
INSERT INTO [dbo].[Filters] (Name, UserId, Private, FilterType) VALUES (ISNULL(@Name, ''), @UserId, @Private, @FilterType)
SET @FilterId = SCOPE_IDENTITY()
;

CREATE PROCEDURE [dbo].[spU_Filters]
	@FilterId int,
	@Name nvarchar(100),
	@UserId int,
	@Private bit,
	@FilterType int
AS
UPDATE [dbo].[Filters] SET Name = ISNULL(@Name, ''), UserId = @UserId, Private = @Private, FilterType = @FilterType
	WHERE FilterId = @FilterId
;

CREATE PROCEDURE [dbo].[spD_Filters]
	@FilterId int
AS
DELETE FROM [dbo].[FilterConditions] WHERE FilterId = @FilterId
DELETE FROM [dbo].[Filters] WHERE FilterId = @FilterId
;

CREATE PROCEDURE [dbo].[spS_FilterConditions]
	@FilterConditionId int = NULL,
	@FilterId int = NULL
AS
SELECT * FROM [dbo].[FilterConditions]
	WHERE (@FilterConditionId IS NULL OR FilterConditionId = @FilterConditionId)
		AND (@FilterId IS NULL OR FilterId = @FilterId)
	ORDER BY ConditionOrder
;

CREATE PROCEDURE [dbo].[spI_FilterConditions]
	@FilterConditionId int OUTPUT,
	@FilterId int,
	@FilterableColumnId int,
	@FilterOperatorId int,
	@FilterValue1 nvarchar(4000),
	@FilterValue2 nvarchar(255),
	@OpenParenthesis nvarchar(10),
	@CloseParenthesis nvarchar(10),
	@ConditionOrder int,
	@IsAnd bit
AS
INSERT INTO [dbo].[FilterConditions] (FilterId, FilterableColumnId, FilterOperatorId, FilterValue1, FilterValue2,
		OpenParenthesis, CloseParenthesis, ConditionOrder, IsAnd)
	VALUES (@FilterId, @FilterableColumnId, @FilterOperatorId, ISNULL(@FilterValue1, ''), ISNULL(@FilterValue2, ''),
		ISNULL(@OpenParenthesis, ''), ISNULL(@CloseParenthesis, ''), @ConditionOrder, @IsAnd)
SET @FilterConditionId = SCOPE_IDENTITY()
;

CREATE PROCEDURE [dbo].[spU_FilterConditions]
	@FilterConditionId int,
	@FilterId int,
	@FilterableColumnId int,
	@FilterOperatorId int,
	@FilterValue1 nvarchar(4000),
	@FilterValue2 nvarchar(255),
	@OpenParenthesis nvarchar(10),
	@CloseParenthesis nvarchar(10),
	@ConditionOrder int,
	@IsAnd bit
AS
UPDATE [dbo].[FilterConditions] SET FilterId = @FilterId, FilterableColumnId = @FilterableColumnId,
	FilterOperatorId = @FilterOperatorId, FilterValue1 = ISNULL(@FilterValue1, ''), FilterValue2 = ISNULL(@FilterValue2, ''),
	OpenParenthesis = ISNULL(@OpenParenthesis, ''), CloseParenthesis = ISNULL(@CloseParenthesis, ''),
	ConditionOrder = @ConditionOrder, IsAnd = @IsAnd
	WHERE FilterConditionId = @FilterConditionId
;

CREATE PROCEDURE [dbo].[spD_FilterConditions]
	@FilterConditionId int
AS
DELETE FROM [dbo].[FilterConditions] WHERE FilterConditionId = @FilterConditionId
;

CREATE PROCEDURE [dbo].[spS_FilterableColumns]
	@FilterableColumnId int = NULL,
	@FilterType int = NULL
AS
SELECT * FROM [dbo].[FilterableColumns]
	WHERE (@FilterableColumnId IS NULL OR FilterableColumnId = @FilterableColumnId)
		AND (@FilterType IS NULL OR FilterType = @FilterType)
;

CREATE PROCEDURE [dbo].[spS_FilterOperators]
	@FilterOperatorId int = NULL,
	@ColumnType int = NULL
AS
SELECT * FROM [dbo].[FilterOperators]
	WHERE (@FilterOperatorId IS NULL OR FilterOperatorId = @FilterOperatorId)
		AND (@ColumnType IS NULL OR ColumnType = @ColumnType)
	ORDER BY FilterOperatorId
;

-- E-mail notifications (one row)

CREATE PROCEDURE [dbo].[spS_NotificationSettings]
	@NotificationSettingsId int = NULL
AS
SELECT * FROM [dbo].[NotificationSettings]
	WHERE @NotificationSettingsId IS NULL OR NotificationSettingsId = @NotificationSettingsId
;

CREATE PROCEDURE [dbo].[spU_NotificationSettings]
	@NotificationSettingsId int,
	@DefectCreatedNotifyReportedBy bit,
	@DefectCreatedNotifyAssignee bit,
	@DefectChangedNotifyReportedBy bit,
	@DefectChangedNotifyAssignee bit,
	@DefectDeletedNotifyReportedBy bit,
	@DefectDeletedNotifyAssignee bit,
	@FeatureCreatedNotifyRequestedBy bit,
	@FeatureCreatedNotifyAssignee bit,
	@FeatureChangedNotifyRequestedBy bit,
	@FeatureChangedNotifyAssignee bit,
	@FeatureDeletedNotifyRequestedBy bit,
	@FeatureDeletedNotifyAssignee bit,
	@DoNotNotifyCauser bit,
	@MailFormat int,
	@SmtpServer nvarchar(255),
	@SmtpRequiresAuth bit,
	@SmtpUserId nvarchar(255),
	@SmtpPassword nvarchar(255),
	@SmtpFromEmail nvarchar(255),
	@IncludeWebLink bit,
	@WebLinkBaseURL nvarchar(1000)
AS
UPDATE [dbo].[NotificationSettings] SET DefectCreatedNotifyReportedBy = @DefectCreatedNotifyReportedBy,
	DefectCreatedNotifyAssignee = @DefectCreatedNotifyAssignee, DefectChangedNotifyReportedBy = @DefectChangedNotifyReportedBy,
	DefectChangedNotifyAssignee = @DefectChangedNotifyAssignee, DefectDeletedNotifyReportedBy = @DefectDeletedNotifyReportedBy,
	DefectDeletedNotifyAssignee = @DefectDeletedNotifyAssignee, FeatureCreatedNotifyRequestedBy = @FeatureCreatedNotifyRequestedBy,
	FeatureCreatedNotifyAssignee = @FeatureCreatedNotifyAssignee, FeatureChangedNotifyRequestedBy = @FeatureChangedNotifyRequestedBy,
	FeatureChangedNotifyAssignee = @FeatureChangedNotifyAssignee, FeatureDeletedNotifyRequestedBy = @FeatureDeletedNotifyRequestedBy,
	FeatureDeletedNotifyAssignee = @FeatureDeletedNotifyAssignee, DoNotNotifyCauser = @DoNotNotifyCauser,
	MailFormat = @MailFormat, SmtpServer = ISNULL(@SmtpServer, ''), SmtpRequiresAuth = @SmtpRequiresAuth,
	SmtpUserId = ISNULL(@SmtpUserId, ''), SmtpPassword = ISNULL(@SmtpPassword, ''), SmtpFromEmail = ISNULL(@SmtpFromEmail, ''),
	IncludeWebLink = @IncludeWebLink, WebLinkBaseURL = ISNULL(@WebLinkBaseURL, '')
	WHERE NotificationSettingsId = @NotificationSettingsId
;
