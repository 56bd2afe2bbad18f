/*
 * Draws a flat shadow quad for its parent, stretched away from the game's light source. Start
 * clones the mesh and material so each shadow edits its own copies and sets the quad's triangles,
 * normals and UVs once; after that only the four vertices change. Each frame, when
 * DoRealtimeUpdate is set, UpdateShadow takes the light direction, asks GetBoundEdge for a near
 * edge across the parent's BoxCollider2D, and extends it ShadowLength away from the light.
 */
using UnityEngine;

namespace TapTraffic
{
    public class Shadow : MonoBehaviour
    {
        const float ShadowLength = 5;
        const float ShadowAlpha = .3f;

        public int SortingOrder;
        public bool UseCustomSortingOrder = false;
        public bool DoRealtimeUpdate = true;
        public MeshFilter meshFilter { get; private set; }
        public MeshRenderer meshRenderer { get; private set; }
        public Material material { get; private set; }
        public BoxCollider2D parentCollider { get; private set; }


        Vector3[] pos = new Vector3[4];


        void Start()
        {
            transform.localPosition = Vector3.zero;
            meshFilter = GetComponent<MeshFilter>();
            meshRenderer = GetComponent<MeshRenderer>();
            parentCollider = transform.parent.GetComponent<BoxCollider2D>();

            material = new Material(meshRenderer.material);
            meshRenderer.material = material;
            FixAplha();

            // The clone keeps the vertex writes in UpdateShadow from changing the mesh asset that
            // other objects share.
            meshFilter.sharedMesh = Instantiate(meshFilter.sharedMesh);

            var tris = new int[6];
            // Vertices 0 and 1 form the edge at the object and 2 and 3 the far end, so these two
            // triangles cover the whole quad.
            tris[0] = 0;
            tris[1] = 2;
            tris[2] = 1;
            tris[3] = 2;
            tris[4] = 3;
            tris[5] = 1;

            var normals = new Vector3[4];
            normals[0] = Vector3.forward;
            normals[1] = Vector3.forward;
            normals[2] = Vector3.forward;
            normals[3] = Vector3.forward;

            var uv = new Vector2[4];
            uv[0] = new Vector2(0, 0);
            uv[1] = new Vector2(1, 0);
            uv[2] = new Vector2(0, 1);
            uv[3] = new Vector2(1, 1);

            meshFilter.sharedMesh.triangles = tris;
            meshFilter.sharedMesh.normals = normals;
            meshFilter.sharedMesh.uv = uv;


            var renderer = transform.parent.GetComponent<Renderer>();
            // Without a custom order the shadow sorts one step below the parent's renderer, or on
            // the road shadow layer when the parent has no renderer.
            meshRenderer.sortingOrder = UseCustomSortingOrder ? SortingOrder : renderer ? renderer.sortingOrder - 1 : Constant.LayerOrder.Shadow_Road;

            UpdateShadow();
        }

        void OnDestroy()
        {
            // Start made the material copy and the cloned mesh for this shadow alone.
            if (meshFilter == null)
                return;
            Destroy(material);
            Destroy(meshFilter.sharedMesh);
        }

        void Update()
        {
            if (DoRealtimeUpdate)
                UpdateShadow();
        }

        void UpdateShadow()
        {
            UpdateShadow(GameManager.Instance.LightSourcePosition);
        }

        void UpdateShadow(Vector3 lightPos)
        {
            var lightDir = lightPos - transform.parent.position;
            // Dropping z keeps the shadow in the 2D plane even when the light sits at a different
            // depth.
            lightDir.z = 0;
            lightDir.Normalize();

            var boundEdge = GetBoundEdge(lightDir);

            // Update vertex position
            pos = new Vector3[4];
            pos[0] = -boundEdge;
            pos[1] = boundEdge;
            // The far corners are the near ones pushed ShadowLength away from the light, with the
            // direction turned into this object's local space.
            pos[2] = pos[0] - transform.InverseTransformDirection(lightDir) * ShadowLength;
            pos[3] = pos[1] - transform.InverseTransformDirection(lightDir) * ShadowLength;

            meshFilter.sharedMesh.vertices = pos;
            meshFilter.sharedMesh.RecalculateBounds();
        }

        private Vector3 GetBoundEdge(Vector3 lightDir)
        {
            Vector2 boundEdge = parentCollider.size;
            Vector2 offset = parentCollider.size * .48f;

            float angle = Mathf.Atan2(lightDir.y, lightDir.x) * Mathf.Rad2Deg;
            float offsetAngle = Mathf.Atan2(transform.parent.right.y, transform.parent.right.x) * Mathf.Rad2Deg;
            if (offsetAngle < 0) offsetAngle = 360 + offsetAngle;
            angle = offsetAngle - angle;
            angle *= Mathf.Deg2Rad;

            // Light straight along the parent's right axis gives angle 0, so x becomes 0 and y the
            // full collider height, which is then clamped to 48% of it: the edge runs across the
            // object, square to the light.
            boundEdge.y *= Mathf.Cos(angle);
            boundEdge.x *= Mathf.Sin(angle);

            boundEdge.x = Mathf.Clamp(boundEdge.x, -offset.x, offset.x);
            boundEdge.y = Mathf.Clamp(boundEdge.y, -offset.y, offset.y);

            return boundEdge;
        }

        public void FixAplha()
        {
            if (material != null)
                material.color = material.color.SetAlpha(ShadowAlpha);
        }
    }

}
