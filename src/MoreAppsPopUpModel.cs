using Belvovo;

/// <summary>
/// Holds the links and the previous screen's parameters for the popup.
/// </summary>
public class MoreAppsPopUpModel
{
	public MoreAppsPopUpView cView;
	public MoreAppsPopUpController cController;

	public ObjectMap cPrevParameters;
	/// <summary>
	/// 初始化和之前一個Scene的通信
	/// </summary>
	/// <param name="parameters"></param>
	public void LinkParameters(ObjectMap parameters)
	{
		// 從Destroyer傳出來的Parameter
		cPrevParameters = parameters;
	}

	/// <summary>
	/// 把自己和Controller, Model, View做Binding
	/// </summary>
	/// <param name="view"></param>
	/// <param name="controller"></param>
	public void LinkGroup(MoreAppsPopUpView view, MoreAppsPopUpController controller)
	{
		// Back links only.
		cView = view;
		cController = controller;
	}
}
