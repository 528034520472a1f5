-- Security roles: 1 is the administrators' role, which every feature is open to.
INSERT INTO [dbo].[SecurityRoles] (RoleName, IsAdmin) VALUES ('Administrator', 1);
INSERT INTO [dbo].[SecurityRoles] (RoleName, IsAdmin) VALUES ('Standard User', 0);
INSERT INTO [dbo].[SecurityRoles] (RoleName, IsAdmin) VALUES ('Read Only', 0);
INSERT INTO [dbo].[SecurityFeatures] (SecurityFeatureId, FeatureName, Description) VALUES (1001, 'ProjectAdd', 'Add projects');
INSERT INTO [dbo].[SecurityFeatures] (SecurityFeatureId, FeatureName, Description) VALUES (1002, 'ProjectEdit', 'Edit projects');
INSERT INTO [dbo].[SecurityFeatures] (SecurityFeatureId, FeatureName, Description) VALUES (1003, 'ProjectDelete', 'Delete projects');
INSERT INTO [dbo].[SecurityFeatures] (SecurityFeatureId, FeatureName, Description) VALUES (1004, 'ProjectAssign', 'Make project assignments');
INSERT INTO [dbo].[SecurityFeatures] (SecurityFeatureId, FeatureName, Description) VALUES (1101, 'UserAdd', 'Add users');
INSERT INTO [dbo].[SecurityFeatures] (SecurityFeatureId, FeatureName, Description) VALUES (1102, 'UserEdit', 'Edit users');
INSERT INTO [dbo].[SecurityFeatures] (SecurityFeatureId, FeatureName, Description) VALUES (1103, 'UserDelete', 'Delete users');
INSERT INTO [dbo].[SecurityFeatures] (SecurityFeatureId, FeatureName, Description) VALUES (1104, 'UsersManage', 'Open user management');
INSERT INTO [dbo].[SecurityFeatures] (SecurityFeatureId, FeatureName, Description) VALUES (1201, 'DefectAdd', 'Add defects');
INSERT INTO [dbo].[SecurityFeatures] (SecurityFeatureId, FeatureName, Description) VALUES (1202, 'DefectEdit', 'Edit defects');
INSERT INTO [dbo].[SecurityFeatures] (SecurityFeatureId, FeatureName, Description) VALUES (1203, 'DefectDelete', 'Delete defects');
INSERT INTO [dbo].[SecurityFeatures] (SecurityFeatureId, FeatureName, Description) VALUES (1301, 'FeatureAdd', 'Add features');
INSERT INTO [dbo].[SecurityFeatures] (SecurityFeatureId, FeatureName, Description) VALUES (1302, 'FeatureEdit', 'Edit features');
INSERT INTO [dbo].[SecurityFeatures] (SecurityFeatureId, FeatureName, Description) VALUES (1303, 'FeatureDelete', 'Delete features');
INSERT INTO [dbo].[SecurityFeatures] (SecurityFeatureId, FeatureName, Description) VALUES (1401, 'ReportAccessGeneral', 'Preview reports');
INSERT INTO [dbo].[SecurityFeatures] (SecurityFeatureId, FeatureName, Description) VALUES (1402, 'ReportAccessAdmin', 'Administrative reports');
INSERT INTO [dbo].[SecurityFeatures] (SecurityFeatureId, FeatureName, Description) VALUES (1501, 'AdminOptionsChange', 'Change options');
INSERT INTO [dbo].[SecurityFeatures] (SecurityFeatureId, FeatureName, Description) VALUES (1502, 'AdminManageListTypes', 'Manage list types');
INSERT INTO [dbo].[SecurityFeatures] (SecurityFeatureId, FeatureName, Description) VALUES (1503, 'AdminManageDatabases', 'Manage databases');
INSERT INTO [dbo].[SecurityFeatures] (SecurityFeatureId, FeatureName, Description) VALUES (1504, 'AdminManagePublicFilters', 'Edit and delete other users'' filters');
INSERT INTO [dbo].[SecurityFeatures] (SecurityFeatureId, FeatureName, Description) VALUES (1505, 'AdminManageNotifications', 'Configure e-mail notifications');
INSERT INTO [dbo].[SecurityRoleFeatures] (SecurityRoleId, SecurityFeatureId) VALUES (2, 1201);
INSERT INTO [dbo].[SecurityRoleFeatures] (SecurityRoleId, SecurityFeatureId) VALUES (2, 1202);
INSERT INTO [dbo].[SecurityRoleFeatures] (SecurityRoleId, SecurityFeatureId) VALUES (2, 1301);
INSERT INTO [dbo].[SecurityRoleFeatures] (SecurityRoleId, SecurityFeatureId) VALUES (2, 1302);
INSERT INTO [dbo].[SecurityRoleFeatures] (SecurityRoleId, SecurityFeatureId) VALUES (2, 1401);
INSERT INTO [dbo].[SecurityRoleFeatures] (SecurityRoleId, SecurityFeatureId) VALUES (3, 1401);

-- The account that signs in as admin is the built-in one.
UPDATE [dbo].[Users] SET BuiltInAccount = 1 WHERE LoginId = 'admin';

UPDATE [dbo].[ApplicationInfo] SET DatabaseVersion = 2000;
