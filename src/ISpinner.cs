/// <summary>
/// Callbacks a NodeSpinner owner implements: setup, number update, clicks and activation.
/// </summary>
public interface ISpinner
{
	void SetupSpinner(NodeSpinner spinner);

	int UpdateNumCallback(NodeSpinner spinner);

	void OnClosedClick();

	void OnSpinnerClick(NodeSpinner spinner);

	void OnActiveCallback();
}
