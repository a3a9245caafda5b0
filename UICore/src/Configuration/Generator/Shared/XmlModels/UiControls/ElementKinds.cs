/*
 * Declares empty UiControl subclasses, one per XML layout element kind. Each keeps all of its data
 * in the inherited UiControl members, so the runtime type alone tells, for example, a TextBox from
 * a NumberInput or a Pin. Which members a kind reads is up to the code that builds its control.
 */
namespace Configuration.Generator.Shared.XmlModels.UiControls
{
    // The element kinds that Generators recognises by class name; they add nothing to UiControl.

    public class GroupBox : UiControl
    {
    }

    public class Collection : UiControl
    {
    }

    public class CustomIoTable : UiControl
    {
    }

    public class FileTransfer : UiControl
    {
    }

    public class CanConfiguration : UiControl
    {
    }

    public class Group : UiControl
    {
    }

    public class TableLabel : UiControl
    {
    }

    public class TextBoxMasked : UiControl
    {
    }

    public class TextBoxDomain : UiControl
    {
    }

    public class BitMask : UiControl
    {
    }

    public class DropDownList : UiControl
    {
    }

    public class List : UiControl
    {
    }

    public class Lls : UiControl
    {
    }

    public class NumberInput : UiControl
    {
    }

    public class TextBox : UiControl
    {
    }

    public class Mac : UiControl
    {
    }

    public class Pin : UiControl
    {
    }

    public class TabGroup : UiControl
    {
    }

    public class PrioritySwitch : UiControl
    {
    }

    public class AutoScan : UiControl
    {
    }
}
