UPDATE [dbo].[ApplicationInfo] SET DatabaseVersion = 2100;
