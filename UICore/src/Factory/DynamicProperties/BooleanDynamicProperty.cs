/*
 * Boolean property that uses the generic base's value, commit and reset handling unchanged.
 */
namespace UI.Core.Factory.DynamicProperties
{
    public class BooleanDynamicProperty : DynamicPropertyBase<bool>
    {
    }
}
