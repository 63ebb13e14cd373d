/*
 * Builds one WorldsInfoCard per world in the word library, one card per frame, and stops the whole
 * build at the first missing world, card or component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.EventSystems;
using EventUtil;

using UnityEngine.Networking;

public class WorldsPanel : BasePanel
{
    public Transform ContenTransform;
    public GameObject infocard_worlds;
    public override void Start() {
        base.Start();
        StartCoroutine(Build());
    }

    private void OnDestroy()
    {
    }

    IEnumerator Build()
    {
        WordLib wordLib = AppFacade.Instance.GetDataManager().WordData.WordInfo;
        // The implicit bool test ends the build when the library is unavailable.
        if (!wordLib)
            yield break;
        for (int i = 0; i < wordLib.GetWorldCount(); i++)
        {
            World info = wordLib.GetWorldByIndex(i);
            if (info == null)
                yield break;
            // Gives each world its position index, which the card uses for progress and its icon
            // name.
            info.index = i;
            GameObject card = Instantiate(infocard_worlds);
            if (card == null)
                yield break;

            yield return card;

            card.transform.SetParent(ContenTransform, false);
            // Each new card becomes the first child, so the last world ends up first in the
            // content.
            card.transform.SetAsFirstSibling(); 
            WorldsInfoCard wic = card.GetComponent<WorldsInfoCard>();
            if (wic == null)
                yield break;
            card.GetComponent<WorldsInfoCard>().Initialize(info);
        }
    }
}
