/*
 * Each frame sets the sprite frame from its tag: the base frame when enabled, plus 32 when
 * selected, plus 64 when disabled.
 */
using UnityEngine;

public class UpdateFrame : MonoBehaviour 
{
	public UnitManager um;
	
	// Update is called once per frame
	void Update () 
	{
		UnitStatus us = GetComponent<UnitStatus>();
		OTSprite os = GetComponent<OTSprite>();
		
		if(us.enabled)
		{
			os.frameIndex = um.GetFrameForUnitTag(os.tag);
			
			if(us.selected)
			{
				os.frameIndex += 32;
			}
		}
		else
		{
			os.frameIndex = um.GetFrameForUnitTag(os.tag) + 64;
		}
	}
}
