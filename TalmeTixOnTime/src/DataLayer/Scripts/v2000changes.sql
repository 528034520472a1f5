-- Version 2.0 brought security roles: the role tables and procedures, and each user's role
-- and built-in flag, which the user procedures now read and write.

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

ALTER TABLE [dbo].[Users] ADD [SecurityRoleId] int NOT NULL DEFAULT 1;

ALTER TABLE [dbo].[Users] ADD [BuiltInAccount] bit NOT NULL DEFAULT 0;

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

CREATE PROCEDURE [dbo].[spD_SecurityRoleFeatures]
	@SecurityRoleId int,
	@SecurityFeatureId int = NULL
AS
DELETE FROM [dbo].[SecurityRoleFeatures]
	WHERE SecurityRoleId = @SecurityRoleId AND (@SecurityFeatureId IS NULL OR SecurityFeatureId = @SecurityFeatureId)
;

DROP PROCEDURE [dbo].[spS_Users];

CREATE PROCEDURE [dbo].[spS_Users]
	@UserId int = NULL
AS
SELECT u.*, r.RoleName FROM [dbo].[Users] u
	LEFT JOIN [dbo].[SecurityRoles] r ON r.SecurityRoleId = u.SecurityRoleId
	WHERE @UserId IS NULL OR u.UserId = @UserId
;

DROP PROCEDURE [dbo].[spI_Users];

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

DROP PROCEDURE [dbo].[spU_Users];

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
