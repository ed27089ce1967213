/*
 * Declares no members; JobOrderService implements it, and callers resolve it.
 */
namespace Daltaria.Client.Services.JobOrder;

public interface IJobOrderService
{
}
