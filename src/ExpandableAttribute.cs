/*
 * Data-less marker attribute; GameManager applies it to levelData.
 */
using UnityEngine;

public class ExpandableAttribute : PropertyAttribute
{

}
