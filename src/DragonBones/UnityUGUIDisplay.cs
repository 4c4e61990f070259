/*
 * Makes a UGUI graphic that draws an externally supplied mesh instead of generating its own
 * vertices. OnPopulateMesh leaves the vertex buffer empty, and sharedMesh is pushed to the
 * CanvasRenderer on every PreRender rebuild and on every Update. The texture setter marks the
 * material dirty, so the canvas picks up the new mainTexture.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DragonBones
{
    /// <summary>
    /// 龙骨UGUI显示对象
    /// </summary>
    [DisallowMultipleComponent]
    [ExecuteInEditMode]
    [RequireComponent(typeof(CanvasRenderer), typeof(RectTransform))]
    public class UnityUGUIDisplay : MaskableGraphic
    {
        /// <summary>
        /// 网格
        /// </summary>
        [HideInInspector]
        public Mesh sharedMesh;

        /// <summary>
        /// 贴图
        /// </summary>
        private Texture _Texture;

        /// <summary>
        /// 贴图
        /// </summary>
        public override Texture mainTexture
        {
            get
            {
                // When no texture has been assigned, it falls back to the material's own main
                // texture.
                return this._Texture == null ? this.material.mainTexture : this._Texture;
            }
        }

        /// <summary>
        /// 贴图
        /// </summary>
        public Texture texture
        {
            get
            {
                return this._Texture;
            }
            set
            {
                if (this._Texture == value)
                {
                    return;
                }

                this._Texture = value;
                // Marking the material dirty makes the canvas re-read mainTexture on its next
                // rebuild.
                this.SetMaterialDirty();
            }
        }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            // Geometry comes only from sharedMesh, so the base graphic adds no vertices.
            vh.Clear();
        }

        public override void Rebuild(CanvasUpdate update)
        {
            base.Rebuild(update);

            // A culled renderer is skipped, so the mesh is not uploaded while it is off-screen.
            if (canvasRenderer.cull)
            {
                return;
            }

            switch (update)
            {
                case CanvasUpdate.PreRender:
                    canvasRenderer.SetMesh(sharedMesh);
                    break;
            }
        }
        private void Update()
        {
            // Reassigning every frame shows changes to sharedMesh even when no canvas rebuild is
            // queued.
            canvasRenderer.SetMesh(sharedMesh);
        }
    }
}
