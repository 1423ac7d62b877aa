/*
 * Shows one child of weaponSwitchingobject at a time, chosen by a synced index. The local player
 * presses 1 or 2, and change sends the index to the server. The SyncVar hook showWeapon then
 * activates that child on each client.
 */
using UnityEngine;
using Mirror;

public class weaponSwitching : NetworkBehaviour
{
    [SyncVar(hook = nameof(showWeapon))]
    public int selectedWeapon;


    public GameObject firstWeapon;
    public GameObject weaponSwitchingobject;
    public void Start(){
        gun[] allgun = weaponSwitchingobject.GetComponents<gun>();
        foreach(gun gunx in allgun){
            gunx.enabled = false;
            // Guns stay disabled on remote copies, so a player's input fires only their own gun.
            if(isLocalPlayer){
                gunx.enabled = true;
            }
        }
        firstWeapon.SetActive(true);
        // Applies the current index at start, so the shown weapon matches selectedWeapon before
        // any change.
        SelectWeapon();
    }

    public void Update(){
        
        if(isLocalPlayer){
            if(Input.GetKeyDown(KeyCode.Alpha1)){
            change(0);
        }

        if(Input.GetKeyDown(KeyCode.Alpha2) && weaponSwitchingobject.transform.childCount >= 2){
            change(1);
        }
        }
        
        
    }

    private void SelectWeapon(){
        int i = 0;
        foreach(Transform weapon in weaponSwitchingobject.transform){
            if(i == selectedWeapon){
                weapon.gameObject.SetActive(true);
            }else{
                weapon.gameObject.SetActive(false);
            }
            i++;
        }
    }

    /// <summary>
    /// A plain Command needs the caller's authority, which the local player has.
    /// </summary>
    [Command]
    public void change(int num){
        selectedWeapon = num;
    }

    public void showWeapon(int oldWeapon, int newWeapon){
        int i = 0;
        foreach(Transform weapon in weaponSwitchingobject.transform){
            if(i == newWeapon){
                weapon.gameObject.SetActive(true);
            }else{
                weapon.gameObject.SetActive(false);
            }
            i++;
        }       
    }
}
