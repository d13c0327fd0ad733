/*
 * Same tiling as the cube version, applied to a four-vertex quad using only x and y scale. Start
 * runs the recalculation once at once. At unit scale the stock quad mesh is restored.
 */
using UnityEngine; 
 
public class GenerateTiledUVQuad : MonoBehaviour {
    
    public float scaleMod=12;
    public bool offsetByLocalPosition=true;

 
	private float _currentScaleMod;
 	private Vector3 _currentScale;
	private bool _lastOffset;
        
	private void Start(){
		this._currentScale = transform.localScale;
		this._lastOffset=offsetByLocalPosition;

		reCalcQuadTexture();
	}

    public void reCalcQuadTexture()
    {
    	if(_currentScale!=transform.localScale || scaleMod!=_currentScaleMod || _lastOffset!=offsetByLocalPosition){
	    	_currentScale=transform.localScale;
	    	_lastOffset=offsetByLocalPosition;
	    	
	    	if(_currentScale==Vector3.one){
		    	GameObject temp = GameObject.CreatePrimitive(PrimitiveType.Quad);
		    	DestroyImmediate(GetComponent<MeshFilter>());
		    	gameObject.AddComponent<MeshFilter>();
	    		GetComponent<MeshFilter>().sharedMesh= temp.GetComponent<MeshFilter>().sharedMesh;
		    	DestroyImmediate(temp);
		    	return;
		    }
		    
		    
			// With the default scaleMod 12, a quad 24 units wide gets width 2, so the texture
			// tiles twice across it.
			float width = _currentScale.x/scaleMod;
            float height = _currentScale.y/scaleMod;
            
            Vector3 localPos=transform.localPosition;
            
			Vector2 offsetXY=Vector2.zero;
			if(offsetByLocalPosition){
				offsetXY= new Vector2(-localPos.x / scaleMod - width / 2, -localPos.y / scaleMod - height / 2)-new Vector2(0.5f,0.5f);
			}
            
            
            Mesh mesh = GetComponent<MeshFilter>().mesh;

            Vector2[] uv = mesh.uv;
            // Indices follow the built-in quad's vertex order: 2 and 0 are the bottom corners, 1
            // and 3 the top ones.
            uv[1] = new Vector2(0.0f, height) + offsetXY;
            uv[3] = new Vector2(width, height) + offsetXY;
            uv[2] = new Vector2(0.0f, 0.0f)+ offsetXY;
            uv[0] = new Vector2(width, 0.0f)+ offsetXY;


            mesh.uv = uv;
            mesh.name = "Quad Instance";

            Renderer renderer = GetComponent<Renderer>();
            if (renderer.sharedMaterial.mainTexture.wrapMode != TextureWrapMode.Repeat)
                renderer.sharedMaterial.mainTexture.wrapMode = TextureWrapMode.Repeat;

        }
    }
}
