/*
 * UI toggle handlers that switch EasyTouch's auto-select and picked-object auto-update on or off.
 * They also add or remove layers 8, 9 and 10 in its 3D pickable layer mask.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class MultiLayerUI : MonoBehaviour {

    public void SetAutoSelect( bool value){
		EasyTouch.SetEnableAutoSelect(value);
	}

    public void SetAutoUpdate( bool value){
		EasyTouch.SetAutoUpdatePickedObject( value);
	}
	public void Layer1(bool value){
		LayerMask layer = EasyTouch.Get3DPickableLayer();
		if (value){
            layer |= 1 << 8;
        }
		else{
            // Together with the next line this clears one bit, because ~(~L | bit) equals L &
            // ~bit. For example, a mask holding layers 0 and 8 keeps only layer 0.
            layer = ~layer;
            layer =  ~(layer | 1 << 8);
		}
        EasyTouch.Set3DPickableLayer( layer);
	}

	public void Layer2(bool value){
		LayerMask layer = EasyTouch.Get3DPickableLayer();
		if (value){
            layer |= 1 << 9;
        }
		else{
            layer = ~layer;
            layer =  ~(layer | 1 << 9);
		}
        EasyTouch.Set3DPickableLayer( layer);
	}

	public void Layer3(bool value){
		LayerMask layer = EasyTouch.Get3DPickableLayer();
		if (value){
            layer |= 1 << 10;
        }
		else{
            layer = ~layer;
            layer =  ~(layer | 1 << 10);
		}
        EasyTouch.Set3DPickableLayer( layer);
	}
}
