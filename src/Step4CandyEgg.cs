/*
 * Show runs StartGame and Hide deactivates this step's game object.
 */
using DG.Tweening;
using UnityEngine;

public class Step4CandyEgg : MakeBaseStep
{
    void Awake()
    {

    }

    void Start()
    {

    }

    public void StartGame()
    {

    }

    public override void Show()
    {
        StartGame();
    }

    public override void Hide()
    {
        gameObject.SetActive(false);
    }
}
