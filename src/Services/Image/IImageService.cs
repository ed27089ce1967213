/*
 * Declares no members; ImageService implements it, and callers resolve it.
 */
namespace Daltaria.Client.Services.Image;

public interface IImageService
{
}
