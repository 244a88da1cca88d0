/*
 * Callback signatures for purchase, initialisation and restore results, each pairing an outcome
 * with failure details.
 */
namespace Belvovo.Services
{
    public delegate void DG_OnIAPComplete(IAPSuccess success, IAPFail fail);

    public delegate void DG_OnInitComplete(bool result, IAPFail fail);

    public delegate void DG_OnRestoreComplete(bool result, IAPFail fail);
}
