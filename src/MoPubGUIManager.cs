/*
 * Empty MonoBehaviour with no fields or methods, so attaching it adds no behaviour.
 */
using UnityEngine;
using SolvaVo.Collections;

public class MoPubGUIManager : MonoBehaviour
{
}
