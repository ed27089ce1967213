/*
 * Declares no members; FileUploadService implements it, and callers resolve it.
 */
namespace Daltaria.Client.Services.FileUpload;

public interface IFileUploadService
{
}
