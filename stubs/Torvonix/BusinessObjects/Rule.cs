// Stand-in for the platform's SDK: the Rule business object.
namespace Torvonix.Foundation.BusinessObjects
{
    /// <summary>
    /// A rule.
    /// </summary>
    public class Rule : Entity
    {
    }
}
