/*
 * Empty model class for the side menu; it holds no state or behaviour.
 */
using UnityEngine;

public class SideMenuModel
{

}
