/*
 * Enumerates product categories, each with an explicit value from 0 to 24, so the numbers stay
 * fixed if entries move.
 */
using UnityEngine;

public enum Categories
{
    Pubg = 0,
    FreeFire = 1,
    CallOfDuty = 2,
    LTE_4G = 3,
    ADSL   = 4,
    NetFlix = 5,
    Paysera = 6,
    Mobilis = 7,
    Djezzy  = 8,
    Ooredoo  = 9,
    
    //social Media
    FacebookADS = 10,
    YoutubeADS  = 11,

	//Google Store
	GooglePlayStore = 12,
	Acheter_GoogleStoreAccount_US = 13,
	Recharge_GoogleStoreAccount_US = 14,

	//ApplePayment APP Store
	Itunes = 15,

	//Valve
	Steam = 16,

	//PlayStation
	PlayStationStore = 17,


	//XBox
	MicroSoftStore = 18,
	XboxStore = 19,

	//TV
	BeinSport = 20,
	
	Shahid_VIP = 21,
	Fatihon = 22,
	Inti9amSala6in = 23,


    /// <summary>
    /// Follows the TV group; 24 is the highest value.
    /// </summary>
    IpTv = 24
}
