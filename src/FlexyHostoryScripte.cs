/*
 * Fills one history row from a Repo and lets the user send its phone number again.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FlexyHostoryScripte : MonoBehaviour
{

    public TextMeshProUGUI PhoneNumber;
    public TextMeshProUGUI Amount;
    public TextMeshProUGUI theDate;
    public TextMeshProUGUI theTime;
    public TextMeshProUGUI theID;
    public TextMeshProUGUI offerName;
    public TextMeshProUGUI status;


   

    public void ApplyInfo(Repo repo)
    {
        PhoneNumber.text = repo.PhoneNumber;
        Amount.text = repo.Amount;
        theDate.text = repo.theDate;
        theTime.text = repo.theTime;
        theID.text = repo.theID;
        offerName.text = repo.offerName;
        // The status field is shown as its ToString text.
        status.text = repo.status.ToString();
    }

    /// <summary>
    /// Copies this row's displayed number into the dashboard's client number field and switches to
    /// the dashboard. It reads the label and not the Repo, so ApplyInfo must have run first.
    /// </summary>
    public void RetryNumber()
    {
        UniversalScript.ClientNumberInputFieldStatic.text = this.PhoneNumber.text;
        UniversalScript.ActivateThisPanelOnly(UniversalScript.DashboardPanel);
    }

}
