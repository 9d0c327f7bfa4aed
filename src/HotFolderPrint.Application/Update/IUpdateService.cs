/*
 * Initializes update handling, updates the application, and exposes an observable of UpdateDto
 * values.
 */
using Shield.Client.Api;

namespace HotFolderPrint.Application.Update;

public interface IUpdateService
{
    Task InitializeAsync();
    Task UpdateApplicationAsync();
    IObservable<UpdateDto> UpdateObservable();
}
