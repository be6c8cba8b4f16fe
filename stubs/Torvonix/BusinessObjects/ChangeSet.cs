// Stand-in for the platform's SDK: the ChangeSet business object.
namespace Torvonix.Foundation.BusinessObjects
{
    /// <summary>
    /// A change set.
    /// </summary>
    public class ChangeSet : Entity
    {
    }
}
