/*
 * Defines a contract for items that expose read-only display name and description strings.
 */
namespace Veltator.Prisanix.ClientV2.Models
{
    public interface IAutoSuggestBoxBindable
    {
        string ItemDisplayName { get; }
        string ItemDisplayDescription { get; }
    }
}
