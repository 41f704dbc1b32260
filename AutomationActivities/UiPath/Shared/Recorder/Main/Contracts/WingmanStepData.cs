/*
 * Describes one generated step: its title, action type, elements, snapshot, and the variable or
 * default value it uses.
 */
namespace UiPath.Shared.Recorder.Main.Contracts
{
	using UiPath.Shared.Recorder.Design.Contracts;

	internal class WingmanStepData
	{
		public string Title { get; set; }

		public WingmanActionType WingmanActionType { get; set; }

		public IElementInfo[] Elements { get; set; }

		public string SnapshotBase64 { get; set; }

		public string Variable { get; set; }

		public string VariableDefaultValue { get; set; }

		public bool HasExistingVariable { get; set; }

		public bool HasCustomTitle { get; set; }

		/// <summary>
		/// Picks Variable when HasExistingVariable is true and VariableDefaultValue otherwise. For
		/// example, with the flag false, Variable "x" and default "5", it returns "5".
		/// </summary>
		public string GetVariableOrValue()
		{
			return HasExistingVariable ? Variable : VariableDefaultValue;
		}
	}
}
