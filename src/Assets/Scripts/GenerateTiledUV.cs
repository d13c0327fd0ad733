/*
 * Rewrites the UVs of a cube mesh so its texture tiles by the object's scale instead of
 * stretching. A recalculation only does work when the local scale or offset flag differ from the
 * values last stored. At unit scale the stock cube mesh is put back instead.
 */
using UnityEngine; 
 
public class GenerateTiledUV : MonoBehaviour {
    
    public float scaleMod=5;
    public bool offsetByLocalPosition=true;

 
	private float _currentScaleMod;
 	private Vector3 _currentScale;
	private bool _lastOffset;
        
	private void Start(){
		this._currentScale = transform.localScale;
		this._lastOffset=offsetByLocalPosition;
	}

    public void reCalcCubeTexture()
    {
    	if(_currentScale!=transform.localScale || scaleMod!=_currentScaleMod || _lastOffset!=offsetByLocalPosition){
	    	_currentScale=transform.localScale;
	    	_lastOffset=offsetByLocalPosition;
	    	
	    	// The MeshFilter is replaced with a fresh one that shares the mesh of a throwaway
	    	// primitive cube, which is then destroyed.
	    	if(_currentScale==Vector3.one){
		    	GameObject temp = GameObject.CreatePrimitive(PrimitiveType.Cube);
		    	DestroyImmediate(GetComponent<MeshFilter>());
		    	gameObject.AddComponent<MeshFilter>();
	    		GetComponent<MeshFilter>().sharedMesh= temp.GetComponent<MeshFilter>().sharedMesh;
		    	DestroyImmediate(temp);
		    	return;
		    }
		    
		    
			// One UV unit covers scaleMod world units, so a scale x of 10 with scaleMod 5 gives
			// width 2 and the texture repeats twice across x.
			float width = _currentScale.x/scaleMod;
            float length = _currentScale.z/scaleMod;
            float height = _currentScale.y/scaleMod;
            
            Vector3 localPos=transform.localPosition;
            
			Vector2 offsetXZ=Vector2.zero;
			Vector2 offsetZY=Vector2.zero;
			Vector2 offsetXY=Vector2.zero;
			// Offsets come from the local position so neighbouring blocks continue one texture
			// grid: local x 10 with scaleMod 5 and width 2 gives -2 - 1 - 0.5 = -3.5.
			if(offsetByLocalPosition){
				offsetXZ= new Vector2(-localPos.z / scaleMod - length / 2, -localPos.y / scaleMod - height / 2) -new Vector2(0.5f,0.5f);
				offsetZY= new Vector2(-localPos.x / scaleMod - width / 2, -localPos.z / scaleMod - length / 2) -new Vector2(0.5f,0.5f);
				offsetXY= new Vector2(-localPos.x / scaleMod - width / 2, -localPos.y / scaleMod - height / 2)-new Vector2(0.5f,0.5f);
			}
            
            
            // Using mesh rather than sharedMesh means the UV edits land on this object's own copy.
            Mesh mesh = GetComponent<MeshFilter>().mesh;

            // The indices assume the 24-vertex, four-per-face order of Unity's built-in cube.
            // These eight vertices use width and height with offsetXY, the next eight use length
            // and height with offsetXZ (built from local z and y), and the last eight use width
            // and length with offsetZY (built from local x and z).
            Vector2[] uv = mesh.uv;
            //NZ_t
            uv[2] = new Vector2(0.0f, height) + offsetXY;
            uv[3] = new Vector2(width, height) + offsetXY;
            uv[0] = new Vector2(0.0f, 0.0f)+ offsetXY;
            uv[1] = new Vector2(width, 0.0f)+ offsetXY;
            //NZ_s
            uv[6] = new Vector2(0.0f, height)+ offsetXY;
            uv[7] = new Vector2(width, height)+ offsetXY;
            uv[10] = new Vector2(0.0f, 0.0f)+ offsetXY;
            uv[11] = new Vector2(width, 0.0f)+ offsetXY;

            //NY_l
            uv[19] = new Vector2(0.0f, height)+ offsetXZ;
            uv[17] = new Vector2(length, height) + offsetXZ;
            uv[16] = new Vector2(0.0f, 0.0f)+ offsetXZ;
            uv[18] = new Vector2(length, 0.0f)+ offsetXZ;
            //NY_r
            uv[23] = new Vector2(0.0f, height)+ offsetXZ;
            uv[21] = new Vector2(length, height)+ offsetXZ;
            uv[20] = new Vector2(0.0f, 0.0f)+ offsetXZ;
            uv[22] = new Vector2(length, 0.0f)+ offsetXZ;

            //NX_l
            uv[4] = new Vector2(0.0f, length)+ offsetZY;
            uv[5] = new Vector2(width, length)+ offsetZY;
            uv[8] = new Vector2(0.0f, 0.0f)+ offsetZY;
            uv[9] = new Vector2(width, 0.0f)+ offsetZY;
            //NX_r
            uv[15] = new Vector2(0.0f, length)+ offsetZY;
            uv[13] = new Vector2(width, length)+ offsetZY;
            uv[12] = new Vector2(0.0f, 0.0f)+ offsetZY;
            uv[14] = new Vector2(width, 0.0f)+ offsetZY;
            mesh.uv = uv;
            mesh.name = "Cube Instance";

            Renderer renderer = GetComponent<Renderer>();
            // UVs run past 0 to 1, so the texture must repeat, and this changes the shared texture
            // for every material that uses it.
            if (renderer.sharedMaterial.mainTexture.wrapMode != TextureWrapMode.Repeat)
                renderer.sharedMaterial.mainTexture.wrapMode = TextureWrapMode.Repeat;

        }
    }
}
