// The program's start: the counterpart of MauiProgram.CreateMauiApp, on an ASP.NET Core host.
HotFolderPrint.Maui.MauiProgram.CreateMauiApp(args).Run();
