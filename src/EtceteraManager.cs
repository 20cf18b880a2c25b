/*
 * Declares an empty manager type that adds nothing to its AbstractManager base.
 */
using UnityEngine;
using Prime31;


public class EtceteraManager : AbstractManager
{
}
