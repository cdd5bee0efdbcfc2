/*
 * A ScriptableObject listing presets, each a list of ball sequence elements.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PresetsInfo : ScriptableObject
{
  [Serializable]
  public struct PresetInfo
  {
    public List<BallSequenceElement> elements;  
  }

	public PresetInfo[] presetsInfos;
	
}
