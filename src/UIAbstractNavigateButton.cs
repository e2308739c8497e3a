/// <summary>
/// A button whose action is a scene change.
/// </summary>
public abstract class UIAbstractNavigateButton : UIBaseButton {

	public override void ExecuteButtonAction() {
		ChangeScene();
	}

	public abstract void ChangeScene();
}
