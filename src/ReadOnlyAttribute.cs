using UnityEngine;

/// <summary>
/// ReadOnlyAttribute属性说明
/// 在Inspector面板上显示为不可编辑
/// </summary> 
public class ReadOnlyAttribute : PropertyAttribute
{
}
