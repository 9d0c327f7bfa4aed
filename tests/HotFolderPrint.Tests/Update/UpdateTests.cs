using HotFolderPrint.Application.Update;
using HotFolderPrint.Maui;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

namespace HotFolderPrint.Tests.Update;

public class UpdateTests
{
    private static async Task<List<string>> PublishedVersions(params string[] args)
    {
        var builder = WebApplication.CreateBuilder([$"--HotFolderPrint:BasePath={Directory.CreateTempSubdirectory().FullName}", .. args]);
        MauiProgram.AddHotFolderPrint(builder.Services, builder.Configuration);
        await using var app = builder.Build();
        var updates = app.Services.GetRequiredService<IUpdateService>();
        var versions = new List<string>();
        using var subscription = updates.UpdateObservable().Subscribe(update => versions.Add(update.Version));

        await updates.InitializeAsync();
        return versions;
    }

    [Fact]
    public async Task Update_is_published_only_when_the_stand_in_names_a_newer_version()
    {
        Assert.Empty(await PublishedVersions());
        Assert.Empty(await PublishedVersions("--Shield:StandInUpdateVersion=0.0.1"));
        Assert.Equal(["999.1.0"], await PublishedVersions("--Shield:StandInUpdateVersion=999.1.0"));
    }
}
