// Stand-in for UnityEngine.UI, UnityEngine.Events and UnityEngine.EventSystems: state only
// (text, sprites, colours, button listeners, scroll position, the mesh and texture handed to a
// CanvasRenderer); nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class CanvasRenderer : Component
    {
        public bool cull;
        /// <summary>What was last handed to the renderer (state only: nothing is drawn).</summary>
        public Mesh mesh { get; private set; }
        public Texture texture { get; private set; }
        public void SetMesh(Mesh m) => mesh = m;
        public void SetTexture(Texture t) => texture = t;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public enum CanvasUpdate { PreRender }

    public class VertexHelper
    {
        /// <summary>
        /// Empty here; Unity's Clear empties the helper's vertex lists.
        /// </summary>
        public void Clear() { }
    }

    [RequireComponent(typeof(CanvasRenderer))]
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public Material material = new Material();
        [System.NonSerialized] Mesh workerMesh;
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>();
        public virtual Texture mainTexture => material.mainTexture;

        /// <summary>Hands the current texture to the renderer, as Unity does at the next rebuild.</summary>
        public virtual void SetMaterialDirty() => canvasRenderer.SetTexture(mainTexture);

        protected virtual void OnPopulateMesh(VertexHelper vh) => vh.Clear();

        /// <summary>
        /// Rebuilds at every PreRender call that is not culled and hands the renderer the one
        /// worker mesh, never filled from the helper; Unity updates only what was marked dirty and
        /// fills the mesh from the helper first.
        /// </summary>
        public virtual void Rebuild(CanvasUpdate update)
        {
            if (update != CanvasUpdate.PreRender || canvasRenderer.cull) return;
            var vh = new VertexHelper();
            OnPopulateMesh(vh);
            canvasRenderer.SetMesh(workerMesh ??= new Mesh { name = "Graphic mesh" });
        }
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public Sprite overrideSprite;
    }

    public class Text : MaskableGraphic { public string text = ""; }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public bool interactable = true;
        [System.NonSerialized] ButtonClickedEvent click;
        public ButtonClickedEvent onClick => click ??= new ButtonClickedEvent();
    }

    public class ScrollRect : MonoBehaviour { public float horizontalNormalizedPosition; }
}
