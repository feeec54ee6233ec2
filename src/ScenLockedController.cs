using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The "SceneLocked" overlay: it covers a locked level until unlockId is unlocked. A tap opens
/// the shop; after each unlock event the lock is checked again, and once open it calls removed and
/// goes.
/// </summary>
public class ScenLockedController : MonoBehaviour, IPointerClickHandler
{
    public string unlockId;
    public System.Action removed;

    bool m_Removed;

    void OnEnable()
    {
        Messenger.AddListener("event_unlock_level", CheckUnlock);
        Messenger.AddListener("event_unlock_content", CheckUnlock);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("event_unlock_level", CheckUnlock);
        Messenger.RemoveListener("event_unlock_content", CheckUnlock);
    }

    /// <summary>
    /// A tap on the overlay opens the shop, unless it is already open.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (m_Removed || IapPopUp.Instance)
            return;
        AudioManager.Instance.PlaySoundEffect("UI/button_common", 1);
        BasePopUp.Show<IapPopUp>("IapPopUp", null);
    }

    void CheckUnlock()
    {
        if (m_Removed || !UnlockManager.instance.GetMapRoleUnlockStatus(unlockId))
            return;
        // A second unlock event before the deferred destroy must not call removed again.
        m_Removed = true;
        if (removed != null)
        {
            removed();
        }
        Destroy(gameObject);
    }
}
