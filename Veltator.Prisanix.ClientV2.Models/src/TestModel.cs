/*
 * Two nullable decimal properties, private because no access modifier is given.
 */
namespace Veltator.Prisanix.ClientV2.Models
{
    public class TestModel
    {
        decimal? Value1 { get; set; }
        decimal? Value2 { get; set; }
    }
}
