/*
 * A manager type that only logs the current call stack when destroyed.
 */
using UnityEngine;
using Prime31;


public class EtceteraTwoManager : AbstractManager
{
	/// <summary>
	/// The new modifier hides any inherited OnDestroy instead of overriding it.
	/// </summary>
	public new void OnDestroy()
	{
		Debug.Log("EtceteraTwoManager destroyed! from here: "+System.Environment.StackTrace);
	}
}
