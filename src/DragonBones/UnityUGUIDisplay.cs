/*
 * Shows a UI graphic that draws a mesh supplied from outside rather than one it builds itself.
 * OnPopulateMesh clears the vertex helper, so the normal Graphic path produces nothing. Rebuild at
 * PreRender and Update every frame then push sharedMesh onto the CanvasRenderer. Assigning a new
 * texture marks the material dirty, so mainTexture is read again; it falls back to the material's
 * texture while none is set.
 */
namespace DragonBones
{
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// 简易UGUI显示组件, 该组件不支持Mesh显示对象, 仅用于弹出菜单中要显示的骨架的预览。
    /// </summary>
    [DisallowMultipleComponent]
    [ExecuteInEditMode]
    [RequireComponent(typeof(CanvasRenderer), typeof(RectTransform))]
    public class UnityUGUIDisplay : MaskableGraphic
    {
        [HideInInspector]
        public Mesh sharedMesh;
        /// <summary>
        /// [只读]
        /// </summary>
        public override Texture mainTexture { get { return this._texture == null ? this.material.mainTexture : this._texture; } }
        public Texture texture
        {
            get
            {
                return this._texture;
            }
            set
            {
                // Reassigning the same texture returns early, so it does not trigger a material
                // rebuild.
                if (this._texture == value)
                {
                    return;
                }

                this._texture = value;
                SetMaterialDirty();
            }
        }
        private Texture _texture;

        /// <summary>
        /// 构建网格。
        /// </summary>
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
        }
        /// <summary>
        /// [引擎回调]
        /// </summary>
        public override void Rebuild(CanvasUpdate update)
        {
            base.Rebuild(update);

            // A culled renderer skips the mesh upload for this rebuild.
            if (this.canvasRenderer.cull)
            {
                return;
            }

            if (update == CanvasUpdate.PreRender)
            {
                this.canvasRenderer.SetMesh(this.sharedMesh);
            }
        }

        private void Update()
        {
            // Pushing the mesh every frame, including in the editor because of ExecuteInEditMode,
            // keeps the display in step with whatever has been written into sharedMesh since the
            // last rebuild.
            this.canvasRenderer.SetMesh(this.sharedMesh);
        }
    }
}
