/*
 * Declares a directory picker that starts from a base directory path and returns a string.
 */
namespace Daldavex.Player.Application.Services.Presentation;

public interface IFormsService
{
    string SelectDirectory(string baseDirectoryPath);
}
