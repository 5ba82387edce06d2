/*
 * A UI graphic that clears its mesh, so it draws nothing but can still be hit by raycasts.
 */
namespace UnityEngine.UI
{
	/// <summary>
	/// 不渲染任何图片的透明组件，常用于接收点击事件
	/// </summary>
	public class EmptyRaycast : MaskableGraphic
	{
		protected EmptyRaycast()
		{
			useLegacyMeshGeneration = false;
		}

		protected override void OnPopulateMesh(VertexHelper toFill)
		{
			toFill.Clear();
		}
	}
}
