using Belvovo;

/// <summary>
/// Holds the view and controller links and whatever parameters the previous screen passed on.
/// </summary>
public class MoreAppsModel
{
    public MoreAppsView cView;
    public MoreAppsController cController;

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
    public void LinkGroup(MoreAppsView view, MoreAppsController controller)
    {
        // Back links only; the model does no loading itself.
        cView = view;
        cController = controller;
    }
}
