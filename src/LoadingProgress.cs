using System.Collections;
using UnityEngine;

/// <summary>
/// The waiting overlay of a network call. It ends itself after the given seconds of real time, so
/// a call that never answers does not leave it up.
/// </summary>
public class LoadingProgress : MonoBehaviour
{
    public GameObject objLoading;

    private Coroutine coroutineEnd;

    public void StartLoadingProgress(float _seconds)
    {
        if (coroutineEnd != null)
            StopCoroutine(coroutineEnd);
        objLoading.SetActive(true);
        coroutineEnd = StartCoroutine(EndLoadingCo(_seconds));
    }

    public void EndLoadingProgress()
    {
        if (coroutineEnd != null)
            StopCoroutine(coroutineEnd);
        coroutineEnd = null;
        objLoading.SetActive(false);
    }

    private IEnumerator EndLoadingCo(float _seconds)
    {
        yield return new WaitForSecondsRealtime(_seconds);

        EndLoadingProgress();
    }
}
