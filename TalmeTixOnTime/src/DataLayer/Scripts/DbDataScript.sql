-- Seed rows of a new OnTime database. The default administrator account is added by the
-- code (OnTimeDatabase.CreateNewDatabase), with security role 1.

INSERT INTO [dbo].[StatusTypes] (Name, DisplayOrder) VALUES ('Open', 1);
INSERT INTO [dbo].[StatusTypes] (Name, DisplayOrder) VALUES ('In Progress', 2);
INSERT INTO [dbo].[StatusTypes] (Name, DisplayOrder) VALUES ('On Hold', 3);
INSERT INTO [dbo].[StatusTypes] (Name, DisplayOrder) VALUES ('Fixed', 4);
INSERT INTO [dbo].[StatusTypes] (Name, DisplayOrder) VALUES ('Closed', 5);
INSERT INTO [dbo].[StatusTypes] (Name, DisplayOrder) VALUES ('Completed', 6);
INSERT INTO [dbo].[PriorityTypes] (Name, DisplayOrder) VALUES ('High', 1);
INSERT INTO [dbo].[PriorityTypes] (Name, DisplayOrder) VALUES ('Medium', 2);
INSERT INTO [dbo].[PriorityTypes] (Name, DisplayOrder) VALUES ('Low', 3);
INSERT INTO [dbo].[SeverityTypes] (Name, DisplayOrder) VALUES ('Critical', 1);
INSERT INTO [dbo].[SeverityTypes] (Name, DisplayOrder) VALUES ('Major', 2);
INSERT INTO [dbo].[SeverityTypes] (Name, DisplayOrder) VALUES ('Minor', 3);
INSERT INTO [dbo].[SeverityTypes] (Name, DisplayOrder) VALUES ('Cosmetic', 4);
INSERT INTO [dbo].[TimeUnitTypes] (Name, Abbreviation, DisplayOrder, ConversionFactor) VALUES ('Minutes', 'min', 1, 1);
INSERT INTO [dbo].[TimeUnitTypes] (Name, Abbreviation, DisplayOrder, ConversionFactor) VALUES ('Hours', 'hr', 2, 60);
INSERT INTO [dbo].[TimeUnitTypes] (Name, Abbreviation, DisplayOrder, ConversionFactor) VALUES ('Days', 'day', 3, 480);
INSERT INTO [dbo].[TimeUnitTypes] (Name, Abbreviation, DisplayOrder, ConversionFactor) VALUES ('Weeks', 'wk', 4, 2400);

-- Closed (5) checks off a defect, Completed (6) a feature.
INSERT INTO [dbo].[ApplicationInfo] (DatabaseVersion, DefectCheckOffStatusId, FeatureCheckOffStatusId) VALUES (3000, 5, 6);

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

-- Filter operators by column type (0 numbers, 3 text, 4 dates, 5 lists). Number columns of
-- type 1 use those of type 0, user columns of type 6 those of type 5.
INSERT INTO [dbo].[FilterOperators] (FilterOperatorId, ColumnType, [Operator], ResourceName) VALUES (1, 0, '=', 'opEqual');
INSERT INTO [dbo].[FilterOperators] (FilterOperatorId, ColumnType, [Operator], ResourceName) VALUES (2, 0, '<>', 'opNotEqual');
INSERT INTO [dbo].[FilterOperators] (FilterOperatorId, ColumnType, [Operator], ResourceName) VALUES (3, 0, '>', 'opGreaterThan');
INSERT INTO [dbo].[FilterOperators] (FilterOperatorId, ColumnType, [Operator], ResourceName) VALUES (4, 0, '>=', 'opGreaterThanEqual');
INSERT INTO [dbo].[FilterOperators] (FilterOperatorId, ColumnType, [Operator], ResourceName) VALUES (5, 0, '<', 'opLessThan');
INSERT INTO [dbo].[FilterOperators] (FilterOperatorId, ColumnType, [Operator], ResourceName) VALUES (6, 0, '<=', 'opLessThanEqual');
INSERT INTO [dbo].[FilterOperators] (FilterOperatorId, ColumnType, [Operator], ResourceName) VALUES (7, 0, 'between', 'opBetween');
INSERT INTO [dbo].[FilterOperators] (FilterOperatorId, ColumnType, [Operator], ResourceName) VALUES (8, 3, '=', 'opEqual');
INSERT INTO [dbo].[FilterOperators] (FilterOperatorId, ColumnType, [Operator], ResourceName) VALUES (9, 3, '<>', 'opNotEqual');
INSERT INTO [dbo].[FilterOperators] (FilterOperatorId, ColumnType, [Operator], ResourceName) VALUES (10, 3, 'like', 'opLike');
INSERT INTO [dbo].[FilterOperators] (FilterOperatorId, ColumnType, [Operator], ResourceName) VALUES (11, 4, '=', 'opEqual');
INSERT INTO [dbo].[FilterOperators] (FilterOperatorId, ColumnType, [Operator], ResourceName) VALUES (12, 4, '<>', 'opNotEqual');
INSERT INTO [dbo].[FilterOperators] (FilterOperatorId, ColumnType, [Operator], ResourceName) VALUES (13, 4, '>', 'opGreaterThan');
INSERT INTO [dbo].[FilterOperators] (FilterOperatorId, ColumnType, [Operator], ResourceName) VALUES (14, 4, '>=', 'opGreaterThanEqual');
INSERT INTO [dbo].[FilterOperators] (FilterOperatorId, ColumnType, [Operator], ResourceName) VALUES (15, 4, '<', 'opLessThan');
INSERT INTO [dbo].[FilterOperators] (FilterOperatorId, ColumnType, [Operator], ResourceName) VALUES (16, 4, '<=', 'opLessThanEqual');
INSERT INTO [dbo].[FilterOperators] (FilterOperatorId, ColumnType, [Operator], ResourceName) VALUES (17, 4, 'between', 'opBetween');
INSERT INTO [dbo].[FilterOperators] (FilterOperatorId, ColumnType, [Operator], ResourceName) VALUES (18, 4, 'within', 'opWithin');
INSERT INTO [dbo].[FilterOperators] (FilterOperatorId, ColumnType, [Operator], ResourceName) VALUES (19, 4, 'within last', 'opWithinLast');
INSERT INTO [dbo].[FilterOperators] (FilterOperatorId, ColumnType, [Operator], ResourceName) VALUES (20, 5, 'in', 'opIn');
INSERT INTO [dbo].[FilterOperators] (FilterOperatorId, ColumnType, [Operator], ResourceName) VALUES (21, 5, 'not in', 'opNotIn');

-- Filterable columns of defects (type 0) and features (type 1).
INSERT INTO [dbo].[FilterableColumns] (FilterableColumnId, FilterType, ResourceName, DatabaseField, ColumnType, ListValueColumn, ListDisplayColumn, ListSelectSproc) VALUES (1, 0, 'colDefectId', 'DefectId', 0, '', '', '');
INSERT INTO [dbo].[FilterableColumns] (FilterableColumnId, FilterType, ResourceName, DatabaseField, ColumnType, ListValueColumn, ListDisplayColumn, ListSelectSproc) VALUES (2, 0, 'colName', 'Name', 3, '', '', '');
INSERT INTO [dbo].[FilterableColumns] (FilterableColumnId, FilterType, ResourceName, DatabaseField, ColumnType, ListValueColumn, ListDisplayColumn, ListSelectSproc) VALUES (3, 0, 'colProjectId', 'ProjectId', 5, 'ProjectId', 'Name', 'spS_Projects');
INSERT INTO [dbo].[FilterableColumns] (FilterableColumnId, FilterType, ResourceName, DatabaseField, ColumnType, ListValueColumn, ListDisplayColumn, ListSelectSproc) VALUES (4, 0, 'colStatusTypeId', 'StatusTypeId', 5, 'StatusTypeId', 'Name', 'spS_StatusTypes');
INSERT INTO [dbo].[FilterableColumns] (FilterableColumnId, FilterType, ResourceName, DatabaseField, ColumnType, ListValueColumn, ListDisplayColumn, ListSelectSproc) VALUES (5, 0, 'colPriorityTypeId', 'PriorityTypeId', 5, 'PriorityTypeId', 'Name', 'spS_PriorityTypes');
INSERT INTO [dbo].[FilterableColumns] (FilterableColumnId, FilterType, ResourceName, DatabaseField, ColumnType, ListValueColumn, ListDisplayColumn, ListSelectSproc) VALUES (6, 0, 'colSeverityTypeId', 'SeverityTypeId', 5, 'SeverityTypeId', 'Name', 'spS_SeverityTypes');
INSERT INTO [dbo].[FilterableColumns] (FilterableColumnId, FilterType, ResourceName, DatabaseField, ColumnType, ListValueColumn, ListDisplayColumn, ListSelectSproc) VALUES (7, 0, 'colAssignedToId', 'AssignedToId', 6, 'UserId', 'Name', 'spS_Users_Names');
INSERT INTO [dbo].[FilterableColumns] (FilterableColumnId, FilterType, ResourceName, DatabaseField, ColumnType, ListValueColumn, ListDisplayColumn, ListSelectSproc) VALUES (8, 0, 'colReportedById', 'ReportedById', 6, 'UserId', 'Name', 'spS_Users_Names');
INSERT INTO [dbo].[FilterableColumns] (FilterableColumnId, FilterType, ResourceName, DatabaseField, ColumnType, ListValueColumn, ListDisplayColumn, ListSelectSproc) VALUES (9, 0, 'colCreatorId', 'CreatorId', 6, 'UserId', 'Name', 'spS_Users_Names');
INSERT INTO [dbo].[FilterableColumns] (FilterableColumnId, FilterType, ResourceName, DatabaseField, ColumnType, ListValueColumn, ListDisplayColumn, ListSelectSproc) VALUES (10, 0, 'colBuildNumber', 'BuildNumber', 3, '', '', '');
INSERT INTO [dbo].[FilterableColumns] (FilterableColumnId, FilterType, ResourceName, DatabaseField, ColumnType, ListValueColumn, ListDisplayColumn, ListSelectSproc) VALUES (11, 0, 'colBuildNumberOfFix', 'BuildNumberOfFix', 3, '', '', '');
INSERT INTO [dbo].[FilterableColumns] (FilterableColumnId, FilterType, ResourceName, DatabaseField, ColumnType, ListValueColumn, ListDisplayColumn, ListSelectSproc) VALUES (12, 0, 'colDateFound', 'DateFound', 4, '', '', '');
INSERT INTO [dbo].[FilterableColumns] (FilterableColumnId, FilterType, ResourceName, DatabaseField, ColumnType, ListValueColumn, ListDisplayColumn, ListSelectSproc) VALUES (13, 0, 'colDateFixed', 'DateFixed', 4, '', '', '');
INSERT INTO [dbo].[FilterableColumns] (FilterableColumnId, FilterType, ResourceName, DatabaseField, ColumnType, ListValueColumn, ListDisplayColumn, ListSelectSproc) VALUES (14, 0, 'colEstimatedDuration', 'EstimatedDuration', 1, '', '', '');
INSERT INTO [dbo].[FilterableColumns] (FilterableColumnId, FilterType, ResourceName, DatabaseField, ColumnType, ListValueColumn, ListDisplayColumn, ListSelectSproc) VALUES (15, 0, 'colActualDuration', 'ActualDuration', 1, '', '', '');
INSERT INTO [dbo].[FilterableColumns] (FilterableColumnId, FilterType, ResourceName, DatabaseField, ColumnType, ListValueColumn, ListDisplayColumn, ListSelectSproc) VALUES (16, 1, 'colFeatureId', 'FeatureId', 0, '', '', '');
INSERT INTO [dbo].[FilterableColumns] (FilterableColumnId, FilterType, ResourceName, DatabaseField, ColumnType, ListValueColumn, ListDisplayColumn, ListSelectSproc) VALUES (17, 1, 'colName', 'Name', 3, '', '', '');
INSERT INTO [dbo].[FilterableColumns] (FilterableColumnId, FilterType, ResourceName, DatabaseField, ColumnType, ListValueColumn, ListDisplayColumn, ListSelectSproc) VALUES (18, 1, 'colProjectId', 'ProjectId', 5, 'ProjectId', 'Name', 'spS_Projects');
INSERT INTO [dbo].[FilterableColumns] (FilterableColumnId, FilterType, ResourceName, DatabaseField, ColumnType, ListValueColumn, ListDisplayColumn, ListSelectSproc) VALUES (19, 1, 'colStatusTypeId', 'StatusTypeId', 5, 'StatusTypeId', 'Name', 'spS_StatusTypes');
INSERT INTO [dbo].[FilterableColumns] (FilterableColumnId, FilterType, ResourceName, DatabaseField, ColumnType, ListValueColumn, ListDisplayColumn, ListSelectSproc) VALUES (20, 1, 'colPriorityTypeId', 'PriorityTypeId', 5, 'PriorityTypeId', 'Name', 'spS_PriorityTypes');
INSERT INTO [dbo].[FilterableColumns] (FilterableColumnId, FilterType, ResourceName, DatabaseField, ColumnType, ListValueColumn, ListDisplayColumn, ListSelectSproc) VALUES (21, 1, 'colAssignedToId', 'AssignedToId', 6, 'UserId', 'Name', 'spS_Users_Names');
INSERT INTO [dbo].[FilterableColumns] (FilterableColumnId, FilterType, ResourceName, DatabaseField, ColumnType, ListValueColumn, ListDisplayColumn, ListSelectSproc) VALUES (22, 1, 'colRequestedById', 'RequestedById', 6, 'UserId', 'Name', 'spS_Users_Names');
INSERT INTO [dbo].[FilterableColumns] (FilterableColumnId, FilterType, ResourceName, DatabaseField, ColumnType, ListValueColumn, ListDisplayColumn, ListSelectSproc) VALUES (23, 1, 'colCreatorId', 'CreatorId', 6, 'UserId', 'Name', 'spS_Users_Names');
INSERT INTO [dbo].[FilterableColumns] (FilterableColumnId, FilterType, ResourceName, DatabaseField, ColumnType, ListValueColumn, ListDisplayColumn, ListSelectSproc) VALUES (24, 1, 'colPlannedBuildNumber', 'PlannedBuildNumber', 3, '', '', '');
INSERT INTO [dbo].[FilterableColumns] (FilterableColumnId, FilterType, ResourceName, DatabaseField, ColumnType, ListValueColumn, ListDisplayColumn, ListSelectSproc) VALUES (25, 1, 'colPercentComplete', 'PercentComplete', 0, '', '', '');
INSERT INTO [dbo].[FilterableColumns] (FilterableColumnId, FilterType, ResourceName, DatabaseField, ColumnType, ListValueColumn, ListDisplayColumn, ListSelectSproc) VALUES (26, 1, 'colStartDate', 'StartDate', 4, '', '', '');
INSERT INTO [dbo].[FilterableColumns] (FilterableColumnId, FilterType, ResourceName, DatabaseField, ColumnType, ListValueColumn, ListDisplayColumn, ListSelectSproc) VALUES (27, 1, 'colDueDate', 'DueDate', 4, '', '', '');
INSERT INTO [dbo].[FilterableColumns] (FilterableColumnId, FilterType, ResourceName, DatabaseField, ColumnType, ListValueColumn, ListDisplayColumn, ListSelectSproc) VALUES (28, 1, 'colCompletionDate', 'CompletionDate', 4, '', '', '');
INSERT INTO [dbo].[FilterableColumns] (FilterableColumnId, FilterType, ResourceName, DatabaseField, ColumnType, ListValueColumn, ListDisplayColumn, ListSelectSproc) VALUES (29, 1, 'colEstimatedDuration', 'EstimatedDuration', 1, '', '', '');
INSERT INTO [dbo].[FilterableColumns] (FilterableColumnId, FilterType, ResourceName, DatabaseField, ColumnType, ListValueColumn, ListDisplayColumn, ListSelectSproc) VALUES (30, 1, 'colActualDuration', 'ActualDuration', 1, '', '', '');

-- Notifications go to the people named on the item, not to the one who made the change.
INSERT INTO [dbo].[NotificationSettings] (NotificationSettingsId, DefectCreatedNotifyReportedBy, DefectCreatedNotifyAssignee, DefectChangedNotifyReportedBy, DefectChangedNotifyAssignee, DefectDeletedNotifyReportedBy, DefectDeletedNotifyAssignee, FeatureCreatedNotifyRequestedBy, FeatureCreatedNotifyAssignee, FeatureChangedNotifyRequestedBy, FeatureChangedNotifyAssignee, FeatureDeletedNotifyRequestedBy, FeatureDeletedNotifyAssignee, DoNotNotifyCauser, MailFormat, SmtpServer, SmtpRequiresAuth, SmtpUserId, SmtpPassword, SmtpFromEmail, IncludeWebLink, WebLinkBaseURL) VALUES (1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 0, '', 0, '', '', '', 0, '');
