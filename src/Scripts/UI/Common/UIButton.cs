/*
 * A base keyboard menu button. MenuWindow calls OnSelect, OnDeselect, OnSubmit and the arrow
 * methods, and subclasses override the protected arrow hooks to return the button to select next.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 키보드로 조작하는 메뉴 버튼. 좌우 화살표 함수는 다음에 선택될 버튼을 반환합니다.
/// </summary>
public class UIButton : MonoBehaviour
{
    [Header("Button")]
    [SerializeField]
    private bool locked = false;
    [SerializeField]
    private UnityEvent onSubmit = new UnityEvent();

    public static UIButton selectedButton { get; protected set; }

    public bool isLocked { get { return locked; } }
    public bool isSlideAudio { get; private set; }

    public virtual void Init()
    {
    }

    public virtual void OnSelect()
    {
        // Set on select and not cleared on deselect, so it names the last selected button.
        selectedButton = this;
    }

    public virtual void OnDeselect()
    {
    }

    public virtual void OnSubmit()
    {
        // Needs an AudioManager in the scene; the sound plays before the event runs.
        AudioManager.Instance.PlaySe(AudioManager.SE.ConfirmButton);
        onSubmit.Invoke();
    }

    public void SwitchEnable(bool isEnable)
    {
        gameObject.SetActive(isEnable);
    }

    public UIButton ArrowLeft()
    {
        // Flips on every arrow press, so it alternates from one press to the next.
        isSlideAudio = !isSlideAudio;
        return OnArrowLeft();
    }

    public UIButton ArrowRight()
    {
        isSlideAudio = !isSlideAudio;
        return OnArrowRight();
    }

    protected virtual UIButton OnArrowLeft()
    {
        // Returning itself keeps the selection unchanged.
        return this;
    }

    protected virtual UIButton OnArrowRight()
    {
        return this;
    }
}
