/*
 * A clickable loadout slot: it looks up its weapon by index, locks it by account level and shows
 * its state as a sprite each frame. On click it adds the weapon to or removes it from
 * ConnectMenu's loadout and stores the choice in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class WeaponSlot : MonoBehaviour, IPointerClickHandler
{
	public Sprite selected;
	public Sprite unselected;
	public Sprite locked;
	public Image Ico;
	public GameObject Lock;
	public bool IsSelected;
	public int WeaponId; // the id in the gameresources
	Weapon weapon;

	private void Start()
	{
		// Matches the weapon whose list index equals WeaponId; an out-of-range id gives null, and
		// the slot then hides itself.
		weapon = GameResources.instance.GameWeapons.Find(w => GameResources.instance.GameWeapons.IndexOf(w) == WeaponId);
		if(weapon != null)
		{
			// The slot needs a LevelRequirement component, and the account level decides the
			// weapon's unlocked flag.
			if(AccountUtility.IsEnoughLevel(Authentication.instance.MyAccount, this.GetComponent<LevelRequirement>().Level))
				weapon.IsUnlocked = true;
			else
				weapon.IsUnlocked = false;

			if(weapon.IsUnlocked)
				Lock.SetActive(false);
			else
				Lock.SetActive(true);

			Ico.sprite = weapon.Icon;

			Weapon found = ConnectMenu.instance.Loadout.Find(w => w.Name == weapon.Name);
			if(found != null)
				IsSelected = true;
		}
		else
			this.gameObject.SetActive(false);
	}

	void Update()
	{
		if(weapon.IsUnlocked)
		{
			if(IsSelected)
				this.GetComponent<Image>().sprite = selected;
			else
				this.GetComponent<Image>().sprite = unselected;
		}
		else
			this.GetComponent<Image>().sprite = locked;
	}

	public void OnPointerClick(PointerEventData data)
	{
		// With two weapons equipped, only a slot already in the loadout can go on, so that it can
		// be unequipped.
		if (ConnectMenu.instance.Loadout.Count == 2)
        {
            if(ConnectMenu.instance.Loadout.Find(w => w.Name == weapon.Name) == null)
            {
                Feedback.ShowPopup("You can't equip more than 2 weapons at the same time!", 23);
                return;
            }
        }
		// A DemoRequirement component blocks equipping and shows its requirement text instead.
		if(this.GetComponent<DemoRequirement>() == null)
		{
			if(weapon != null && weapon.IsUnlocked)
			{
				if(!IsSelected)
				{
					IsSelected = true;
					ConnectMenu.instance.Loadout.Add(weapon);
					// The choice is saved under loadoutslot_<id> with the id itself as the value;
					// unequipping writes -1.
					PlayerPrefs.SetInt("loadoutslot_" + WeaponId, WeaponId);	
					if(SceneManager.GetActiveScene().name != "Main")
						Feedback.ShowPopup("Your changes will take effect after you respawn.", 1);
					Debug.Log("Saving weapon id " + WeaponId + " on loadoutslot_" + WeaponId);			
				}
				else
				{
					int count = 0;
					// Counts the selected slots in the scene; if this one is the only one, the
					// click is ignored so at least one weapon stays equipped.
					foreach(var weaponSlot in FindObjectsOfType<WeaponSlot>())
					{
						if(weaponSlot.IsSelected)
							count++;
					}
					if(count == 1)
						return;
					IsSelected = false;
					PlayerPrefs.SetInt("loadoutslot_" + WeaponId, -1);
					Debug.Log("Clearing weapon id " + WeaponId + " from loadoutslot_" + WeaponId);			
					ConnectMenu.instance.Loadout.Remove(weapon);
					if(SceneManager.GetActiveScene().name != "Main")
						Feedback.ShowPopup("Your changes will take effect after you respawn.", 1);
				}
			}
			else if(!weapon.IsUnlocked)
                Feedback.ShowPopup("Requirement:\nRank " + this.GetComponent<LevelRequirement>().Level, 1);
		}
		else
			Feedback.ShowPopup("Requirement:\n" + this.GetComponent<DemoRequirement>().Requirement, 1);
	}
}
