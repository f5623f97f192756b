/*
 * Validates a promo code typed into the popup and, if its format passes, asks the CRM service
 * registered with ServiceLocator to redeem it, showing the result in StatusLabel. Show resets the
 * popup to an editable state. OnClick_OKButton locks the input and swaps OK for Close before
 * checking anything, so each opening allows one submission. OnClick_CloseButton hides the popup.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using BrataRen.Framework.Services;
using BrataRen.Framework.Services.CRMService;
using I2.Loc;

// Modal_CRMCodeRedeemPopup.
//
// Conditions of use:
// - Only one code can be redeemed at a time.
// - An error is shown if the code is not accepted.
// - An error is shown if the code format is invalid.
// - All codes are 8 characters.
// - The code will contain only letters and numbers.
namespace BrataRen.MergeDragons.Components
{
    public class Modal_CRMCodeRedeemPopup : MonoBehaviour
    {
        public UIInput CodeInputField;
        public UILabel StatusLabel;
        public UIButton OKButton;
        public UIButton CloseButton;

        public Component_NGUI_UITransition m_transitioner;

        /// <summary>
        /// Resets every control the OK handler changes, so a popup reopened after a failure starts
        /// empty and editable again.
        /// </summary>
        public void Show()
        {
            gameObject.SetActive(true);
            CodeInputField.value = string.Empty;
            StatusLabel.gameObject.SetActive(false);
            OKButton.enabled = true;
            OKButton.gameObject.SetActive(true);
            CloseButton.gameObject.SetActive(false);
            CodeInputField.enabled = true;
            m_transitioner.Show();
        }

        public void OnClick_OKButton()
        {
            OKButton.enabled = false;
            OKButton.gameObject.SetActive(false);
            CloseButton.gameObject.SetActive(true);
            CodeInputField.enabled = false;

            // The format check needs exactly 8 characters, letters and digits only. "AB12CD34"
            // passes. "AB12-D34" or a 7-character code stops here with the same failure text the
            // service's failure callback shows, and the service is never contacted.
            string code = CodeInputField.value;
            if (string.IsNullOrEmpty(code) ||
                code.Length != 8 ||
                !Regex.IsMatch(code, "^[a-zA-Z0-9]+$"))
            {
                StatusLabel.text = ScriptLocalization.Script.Dialog_Purchase_Fail_Title;
                StatusLabel.gameObject.SetActive(true);
                return;
            }
            ICRMService service = ServiceLocator.Instance.GetService<ICRMService>();
            service.RedeemPromoCode(code,
                delegate()
                {
                    StatusLabel.text = ScriptLocalization.Script.SuccessExclamation;
                    StatusLabel.gameObject.SetActive(true);
                },
                delegate()
                {
                    StatusLabel.text = ScriptLocalization.Script.Dialog_Purchase_Fail_Title;
                    StatusLabel.gameObject.SetActive(true);
                }
            );
        }

        public void OnClick_CloseButton()
        {
            Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> OnClick_CloseButton");
            m_transitioner.Hide();
        }
    }
}
