// Stand-in for ActiproSoftware.Windows.Controls.Editors.Int32EditBox of a third-party WPF suite: a
// box in which a whole number is typed; the typed text becomes its value when it is committed.
using System.Windows.Controls;

namespace ActiproSoftware.Windows.Controls.Editors;

public class Int32EditBox : TextBox
{
    private int? _value;

    public int? Value
    {
        get => _value;
        set
        {
            _value = value;
            Text = value?.ToString() ?? string.Empty;
        }
    }

    public int Maximum { get; set; } = int.MaxValue;

    /// <summary>The number typed so far, before it is committed.</summary>
    public int? IntermediateValue => int.TryParse(Text, out var value) ? value : null;

    public void Commit() => Value = IntermediateValue;
}
