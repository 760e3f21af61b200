/*
 * Zooms the local player's camera while the left mouse button is held, fading through black on the
 * way in and out. SetState starts the Activate or Deactivate coroutine, and Update handles scroll
 * zoom and sensitivity each frame. ResetBinoculars restores the camera, renderers, overlay and
 * mouse sensitivity. The overlay's active flag links these parts: Update only touches the camera
 * and sensitivity after Activate has shown the overlay.
 */
using System.Collections;
using UnityEngine;

public class Binoculars : UsableTool
{
    [SerializeField]
    private float minFOV = 0;
    [SerializeField, Sirenix.OdinInspector.Title("Zoom settings")]
    private float zoomAmount;
    [SerializeField]
    private float zoomSpeed;

    [Sirenix.OdinInspector.Title("FOV settings")]
    [SerializeField]
    private float activeFOV = 30;

    [Sirenix.OdinInspector.Title("Black fade speed")]
    [SerializeField]
    private float fadeSpeed = 1;

    [SerializeField, Sirenix.OdinInspector.Title("Sensitivity multipier")]
    private float sensitivityMultiplier = 0.5f;

    [Sirenix.OdinInspector.Title("Renderers to disable when using binoculars. Index 0 is reserved for arm mesh")]
    [SerializeField]
    private Renderer[] renderers;

    private CanvasHelper canvas;
    private Settings settings;

    private float defaultFOV = 50;
    private float maxFOV;

    private float targetFOV = 50;

    private bool active = false;

    private float defaultMouseSensitivity;

    protected override void Start()
    {
        base.Start();

        canvas = ComponentManager<CanvasHelper>.Value;
        settings = ComponentManager<Settings>.Value;

        // With defaultFOV at 50 and minFOV at 0, maxFOV becomes 40, so the widest zoom is still
        // narrower than the normal view; the clamp keeps it inside [minFOV, defaultFOV].
        maxFOV = Mathf.Clamp(defaultFOV - 10, minFOV, defaultFOV);

        // Slot 0 of the inspector array is overwritten with the current model's arm mesh, so the
        // arm is hidden along with the other renderers.
        renderers[0] = playerNetwork.currentModel.armMesh;
    }

    private void Update()
    {
        if (!playerNetwork.IsLocalPlayer || CanvasHelper.ActiveMenu != MenuType.None)
            return;

        if (MyInput.GetButtonDown("LMB"))
        {
            SetState(true);
        }
        else if (MyInput.GetButtonUp("LMB"))
        {
            SetState(false);
        }

        // This uses activeFOV from before this frame's lerp below.
        float fovNormal = Helper.NormalizeValue(activeFOV, minFOV, maxFOV);

        if (active)
        {
            float mouseScroll = Input.GetAxis("Mouse ScrollWheel");


            // Scrolling down widens the view and scrolling up narrows it, at zoomAmount per
            // second. For example, zoomAmount 20 at 60 fps moves targetFOV by about 0.33 each
            // frame.
            if (mouseScroll < 0)
            {
                targetFOV += (zoomAmount * Time.deltaTime);
            }
            else if (mouseScroll > 0)
            {
                targetFOV -= (zoomAmount * Time.deltaTime);
            }

            targetFOV = Mathf.Clamp(targetFOV, minFOV, maxFOV);

            // activeFOV eases toward targetFOV instead of jumping. It also keeps its value between
            // uses, so the next Activate starts at the last zoom.
            activeFOV = Mathf.Lerp(activeFOV, targetFOV, Time.deltaTime * zoomSpeed);


            // The zoom values already move before this point, but the camera and sensitivity stay
            // untouched until Activate has faded in and shown the overlay.
            if (canvas.binocularImage.activeSelf)
            {
                settings.controls.MouseSensitivity = defaultMouseSensitivity * Helper.MapValue(0, 1, fovNormal, sensitivityMultiplier, 1);

                playerNetwork.Camera.fieldOfView = activeFOV;
            }
        }
    }

    protected override void OnToolDeSelect()
    {
        base.OnToolDeSelect();

        // This stops any fade that is still running, so it cannot finish later and undo the reset.
        // The alpha is then forced to 0 because a stopped fade may leave the screen dark.
        StopAllCoroutines();

        ResetBinoculars();
        canvas.genericBlackFade.SetAlpha(0);
    }

    private void ResetBinoculars()
    {
        PlayerItemManager.IsBusy = false;
        active = false;

        if (playerAnimator != null)
            playerAnimator.anim.SetBool("ItemHit", false);
        SetRenderState(true);

        // Only a shown overlay has changed the sensitivity; otherwise the player's setting stays.
        if (settings != null && canvas.binocularImage != null && canvas.binocularImage.activeSelf)
            settings.controls.MouseSensitivity = defaultMouseSensitivity;

        if (canvas.binocularImage != null)
            canvas.binocularImage.SetActive(false);

        if (playerNetwork != null && playerNetwork.Camera != null)
            playerNetwork.Camera.fieldOfView = defaultFOV;
    }

    // TRUE: Activate, FALSE: Deactivate
    private void SetState(bool state)
    {
        // Repeated presses or releases return here, so the coroutines are not restarted.
        if (active == state)
            return;

        active = state;
        PlayerItemManager.IsBusy = active;

        playerAnimator.anim.SetBool("ItemHit", active);

        // Releasing the button during Activate's first fade cancels it before the overlay appears
        // or the sensitivity is captured. The nested fades were started on this component too, so
        // they stop as well.
        StopAllCoroutines();

        if (active)
            StartCoroutine(Activate());
        else
            StartCoroutine(Deactivate());
    }

    private void SetRenderState(bool state)
    {
        foreach (Renderer item in renderers)
        {
            item.enabled = state;
        }
    }

    #region COROUTINES

    IEnumerator Activate()
    {
        yield return StartCoroutine(canvas.genericBlackFade.FadeToAlpha(1, fadeSpeed));

        SetRenderState(false);
        canvas.binocularImage.SetActive(true);

        // targetFOV is synced to activeFOV so Update's lerp starts from rest.
        playerNetwork.Camera.fieldOfView = targetFOV = activeFOV;
        // The player's setting is taken as it is now, and ResetBinoculars puts it back.
        defaultMouseSensitivity = settings.controls.MouseSensitivity;
        settings.controls.MouseSensitivity = defaultMouseSensitivity * sensitivityMultiplier;

        yield return StartCoroutine(canvas.genericBlackFade.FadeToAlpha(0, fadeSpeed));
    }

    IEnumerator Deactivate()
    {
        // The fade speed passed here is doubled for the way out.
        yield return StartCoroutine(canvas.genericBlackFade.FadeToAlpha(1, fadeSpeed * 2));

        ResetBinoculars();

        yield return StartCoroutine(canvas.genericBlackFade.FadeToAlpha(0, fadeSpeed * 2));
    }

    #endregion
}
