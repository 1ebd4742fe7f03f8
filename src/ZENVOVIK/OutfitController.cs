/*
 * Dresses the main pedestrian in the outfit chosen in the store. Pedestrian adds it to its
 * PedBase. Update waits for OutfitManager.OUTFIT_MANAGER and its outfit list. Whenever the
 * selected outfit (OutfitIndex) differs from the one last put on, including the first time,
 * it puts GetActualOutfitMaterial() on the body renderers.
 * The body is looked up once. It is the child "H_DDS_CrowdRes", else "H_DDS_LowRes" (the mesh
 * names Pedestrian looks up). When neither exists, it is every renderer under PedBase that
 * currently wears one of the outfit materials, so weapons and props keep their own materials.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZENVOVIK
{
	public class OutfitController : MonoBehaviour
	{
		private List<Renderer> m_BodyRenderers = null;
		private int m_AppliedOutfitIndex = -1;

		void Update()
		{
			OutfitManager outfitManager = OutfitManager.OUTFIT_MANAGER;
			if (!outfitManager || outfitManager.outfitMaterialList == null)
			{
				return;
			}

			int outfitIndex = outfitManager.OutfitIndex;
			if (outfitIndex == m_AppliedOutfitIndex || outfitIndex < 0 || outfitIndex >= outfitManager.outfitMaterialList.Count)
			{
				return;
			}

			if (m_BodyRenderers == null)
			{
				FindBodyRenderers(outfitManager);
			}

			Material outfit = outfitManager.GetActualOutfitMaterial();
			for (int i = 0; i < m_BodyRenderers.Count; i++)
			{
				if (m_BodyRenderers[i])
				{
					m_BodyRenderers[i].sharedMaterial = outfit;
				}
			}
			m_AppliedOutfitIndex = outfitIndex;
		}

		private void FindBodyRenderers(OutfitManager outfitManager)
		{
			m_BodyRenderers = new List<Renderer>();

			Transform body = BasicFunctions.GetTransformInChildsByName(transform, "H_DDS_CrowdRes");
			if (!body)
			{
				body = BasicFunctions.GetTransformInChildsByName(transform, "H_DDS_LowRes");
			}
			if (body)
			{
				m_BodyRenderers.AddRange(body.GetComponentsInChildren<Renderer>(true));
				return;
			}

			foreach (Renderer childRenderer in GetComponentsInChildren<Renderer>(true))
			{
				if (outfitManager.outfitMaterialList.Contains(childRenderer.sharedMaterial))
				{
					m_BodyRenderers.Add(childRenderer);
				}
			}
		}
	}
}
