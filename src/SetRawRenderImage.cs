/*
 * After base initialization, polls every yield until OnRenderImageAction has created its shared
 * texture, then shows that texture on this object's RawImage and enables it.
 */
using UnityEngine.UI;
using System.Collections;
using TordeRel;

public class SetRawRenderImage : InitializationBehaviour
{
        protected override IEnumerable AwakeEx()
        {
                yield return base.AwakeEx();
                while (OnRenderImageAction.targetTexture == null) {
                        yield return null;
                }

                var rawImage = GetComponent<RawImage>();
                rawImage.texture = OnRenderImageAction.targetTexture;
                rawImage.enabled = true;
        }
}
