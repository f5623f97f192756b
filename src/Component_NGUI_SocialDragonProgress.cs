/*
 * Drives a UI panel that shows progress toward a social dragon reward, a live invite-cooldown
 * label and how many dragons remain, and hands out the dragon when the friend service allows a
 * claim. Init fills the panel and always ends by attempting a claim. A successful claim runs Init
 * again, so claims chain until the friend service refuses or nine have been claimed, after which
 * the panel hides.
 */
using I2.Loc;
using BrataRen.MergeDragons;
using System.Collections;
using UnityEngine;

public class Component_NGUI_SocialDragonProgress : MonoBehaviour 
{
    public Component_NGUI_DrawnObjectIcon RewardIcon;
    public UILabel ProgressLabel;
    public UISprite ProgressFill;
    public UILabel DragonsLeft;

    private bool _isInCooldown;
    private string _inviteFriendsLoc = string.Empty;
    private string _rewardId;

    private void Awake()
    {
        // The label's authored text is cached as the invite prompt and restored whenever Init runs
        // outside cooldown.
        _inviteFriendsLoc = ProgressLabel.text;
        RewardIcon.gameObject.SetActive(false);
    }

    public void Init(int daysCompleted, bool isInCooldown, string rewardId, int dragonsLeft)
    {
        // Icon
        var dragonPrefab = PrefabDB.GetPrefab(rewardId);
        DrawnObject.CreateIcon_ForNGUI(dragonPrefab, RewardIcon);

        // Progress
        const int daysNeeded = 4;
        // Four days fill the bar: 2 days give 0.5, and 6 days clamp to 1.
        ProgressFill.fillAmount = Mathf.Clamp01(daysCompleted / (float)daysNeeded);

        // status
        DragonsLeft.text = string.Format(ScriptLocalization.Script.Smart_Timed_Shop_Quantity_Left, dragonsLeft);

        // Label
        _rewardId = rewardId;
        RewardIcon.gameObject.SetActive(true);
        // Set before the cooldown coroutine starts, so its first check sees the current state.
        _isInCooldown = isInCooldown;
        if (isInCooldown)
        {
            ProgressLabel.text = GGServices.GetFriendService().GetFormattedInviteCooldown();
            StartCoroutine(CooldownCoroutine());
        }
        else
        {
            ProgressLabel.text = _inviteFriendsLoc;
        }
        TryClaimDragon();
    }

    private IEnumerator CooldownCoroutine()
    {
        // Refreshes once per second and stops only after a later Init sets _isInCooldown to false,
        // such as the reset after a claim.
        while (_isInCooldown)
        {
            ProgressLabel.text = GGServices.GetFriendService().GetFormattedInviteCooldown();
            yield return new WaitForSeconds(1f);
        }
    }

    public void TryClaimDragon()
    {
        var backend = GGServices.GetGameBackendService();
        if (!backend.IsAvailable)
            return;

        // Nine claims is the lifetime cap, and the same number sets the remaining count in
        // AwardDragon.
        if (Game.Instance.player.socialDragonClaimed >= 9)
            return;

        if (GGServices.GetFriendService().TryClaimSocialDragon())
        {
            // award Dragon
            AwardDragon();

            GGAnalyticsHelper.SendFriendsEvent("get_social_dragon");
        }
    }

    private void AwardDragon()
    {
        Game.Instance.player.socialDragonClaimed++;
		var dragonDef = MatchObjectDefinition.Definitions[_rewardId];

        var unpackedDragon = PrefabDB.GetPrefab(_rewardId);

        DrawnObject.CreateInFreeCell(unpackedDragon, PrefabDB.GetPrefab("ParticleRoot_ShopBuyImpact"));
		GuiManager.ShowModal_1Button(ScriptLocalization.Script.Friend_Social_Dragon_Title, string.Format(ScriptLocalization.Script.Friend_Social_Dragon_Obtained, dragonDef.Name), ScriptLocalization.Script.Button_Okay, true, _rewardId);
		AudioManager.Instance.Play(AudioManager.Instance.SFX_Friend_SocialDragonGet);

        // After the third claim, 9 - 3 = 6 dragons remain and the panel resets to zero days. The
        // ninth claim hides the panel instead.
        if (Game.Instance.player.socialDragonClaimed < 9)
        {
            // reset
            Init(0, false, _rewardId, 9 - Game.Instance.player.socialDragonClaimed);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void OnSocialDragonClicked()
    {
        AudioManager.Instance.Play(AudioManager.Instance.SFX_Friend_SocialDragonProgress);
        GuiManager.ShowModal_1Button(ScriptLocalization.Script.Friend_Social_Dragon_Title, ScriptLocalization.Script.Friend_Social_Dragon_Desc, ScriptLocalization.Script.Button_Okay, true, _rewardId);
    }
}
