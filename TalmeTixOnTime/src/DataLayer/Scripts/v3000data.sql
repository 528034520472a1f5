UPDATE [dbo].[ApplicationInfo] SET DatabaseVersion = 3000;
