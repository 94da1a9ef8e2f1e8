using System.Collections;
using UnityEngine;
using Xunit;

// The small components, through the engine loop.
public class SmallComponentsTests
{
    [Fact]
    public void SpriteFlickerHidesAndRestoresOnItsTimer()
    {
        Scene.Fresh();
        GameObject sprite = new GameObject("sprite");
        sprite.AddComponent<MeshRenderer>();
        sprite.AddComponent<SpriteFlicker>();
        bool hidden = false, restored = false;
        for (int i = 0; i < 7 * 60 && !restored; i++)
        {
            Engine.RunFrame();
            if (sprite.transform.localScale.x == 0f) hidden = true;
            else if (hidden) restored = true;
        }
        Assert.True(hidden);
        Assert.True(restored);
    }

    [Fact]
    public void SpriteFlickerOnAlphaFadesTheMaterialInstead()
    {
        Scene.Fresh();
        GameObject sprite = null;
        Renderer renderer = null;
        Engine.Load(() =>
        {
            sprite = new GameObject("sprite");
            renderer = sprite.AddComponent<MeshRenderer>();
            sprite.AddComponent<SpriteFlicker>().flickerAlpha = true;
        });
        bool faded = false;
        for (int i = 0; i < 7 * 60 && !faded; i++)
        {
            Engine.RunFrame();
            faded = renderer.material.color.a == 0f;
        }
        Assert.True(faded);
        Assert.Equal(1f, sprite.transform.localScale.x);
    }

    IEnumerator TwoFrames(int[] steps)
    {
        steps[0]++;
        yield return null;
        steps[0]++;
        yield return null;
        steps[0]++;
    }

    [Fact]
    public void ExternalCoroutineRunsOnAChildAndRemovesIt()
    {
        Scene.Fresh();
        GameObject parent = new GameObject("parent");
        int[] steps = { 0 };
        ExternalCoroutine.StartExternalCoroutine(parent, TwoFrames(steps));
        Assert.Equal(1, steps[0]);
        Assert.NotNull(GameObject.Find("ExternalCoroutine"));
        Engine.RunFrames(3);
        Assert.Equal(3, steps[0]);
        Assert.Null(GameObject.Find("ExternalCoroutine"));
        Assert.Equal(0, parent.transform.childCount);
    }

    [Fact]
    public void ExternalActionOnUpdateRunsOnceOnTheNextFrame()
    {
        Scene.Fresh();
        GameObject parent = new GameObject("parent");
        int runs = 0;
        ExternalActionOnUpdate.Create(parent, () => runs++);
        Assert.Equal(0, runs);
        Engine.RunFrames(3);
        Assert.Equal(1, runs);
        Assert.Null(GameObject.Find("ExternalActionOnUpdate"));
    }

    class Receiver : MonoBehaviour
    {
        public string last;
        void OnClick(Ray ray) { last = "click"; }
        void OnDrag(Ray ray) { last = "drag"; }
        void OnRelease(Ray ray) { last = "release"; }
    }

    [Fact]
    public void TouchColliderExtensionForwardsToItsParent()
    {
        Scene.Fresh();
        Receiver receiver = new GameObject("parent").AddComponent<Receiver>();
        GameObject collider = new GameObject("extension");
        collider.AddComponent<TouchColliderExtension>().extensionParent = receiver.gameObject;
        foreach (string message in new[] { "OnClick", "OnDrag", "OnRelease" })
        {
            collider.SendMessage(message, new Ray(Vector3.zero, Vector3.forward));
            Assert.Equal(message.Substring(2).ToLower(), receiver.last);
        }
    }

    [Fact]
    public void DownloadingContentMessageListenerSetsTheBar()
    {
        Scene.Fresh();
        UIProgressBar bar = null;
        Engine.Load(() =>
        {
            bar = new GameObject("bar").AddComponent<UIProgressBar>();
            Scene.Set(new GameObject("message").AddComponent<DownloadingContentMessage>(), "DownloadProgressBar", bar);
        });
        UAListener listener = bar.GetComponent<UAListener>();
        listener.Raise(0.5f);
        Assert.Equal(0.5f, bar.value);
    }
}
