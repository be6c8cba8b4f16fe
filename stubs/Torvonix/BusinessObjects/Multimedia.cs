// Stand-in for the platform's SDK: the Multimedia business object.
namespace Torvonix.Foundation.BusinessObjects
{
    /// <summary>
    /// A multimedia object.
    /// </summary>
    public class Multimedia : Entity
    {
    }
}
