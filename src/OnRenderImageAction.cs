/*
 * Lets other code process a camera's rendered image. Awake creates one static render texture,
 * sized to the first camera that runs it. While any handler is registered, OnPreRender points a
 * camera that has no target at that texture. OnPostRender then detaches the texture, passes it to
 * the handlers as both source and destination, and blits it to the screen.
 */
using UnityEngine;
using System;
public class OnRenderImageAction : MonoBehaviour
{
        private Camera camera2;
        /// <summary>
        /// Shared by all instances and polled by SetRawRenderImage; created only once, so later
        /// cameras of other sizes reuse it.
        /// </summary>
        public static RenderTexture targetTexture;

        public event Action<RenderTexture, RenderTexture> onRenderImage;

        void Awake()
        {
                camera2 = GetComponent<Camera>();
                if (targetTexture == null) {
                        targetTexture = new RenderTexture(camera2.pixelWidth, camera2.pixelHeight, 16, RenderTextureFormat.ARGB32);
                }
        }

        public void RegisterOnRenderImage(Action<RenderTexture, RenderTexture> onRender)
        {
                onRenderImage += onRender;
        }

        public void UnregisterOnRenderImage(Action<RenderTexture, RenderTexture> onRender)
        {
                onRenderImage -= onRender;
        }

        public void OnPreRender()
        {
                if (onRenderImage == null) {
                        return;
                }

                if (camera2.targetTexture == null) {
                        camera2.targetTexture = targetTexture;
                }
        }

        public void OnPostRender()
        {
                if (onRenderImage == null) {
                        return;
                }

                var target = camera2.targetTexture;
                // Cleared before invoking handlers so the camera is targetless again and the next
                // OnPreRender reassigns the texture.
                camera2.targetTexture = null;
                onRenderImage.Invoke(target, target);

                // A null destination blits to the screen, so the processed image is still
                // displayed.
                Graphics.Blit(target, null);
        }
}
