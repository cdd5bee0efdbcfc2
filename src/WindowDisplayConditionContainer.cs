using System;

/// <summary>
/// Unified container for window display conditions.
/// </summary>
[Serializable]
public class WindowDisplayConditionContainer : IUnifiedContainer<IWindowDisplayCondition>
{

}
