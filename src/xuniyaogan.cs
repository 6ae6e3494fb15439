/*
 * A ScrollRect used as an on-screen stick: its content is the knob. After each drag, the knob is
 * pulled back inside a circle whose radius is half the content's width.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

//虚拟摇杆
public class xuniyaogan : ScrollRect {
    private float _mRadius;

    //有效移动距离
    private const float Dis = 0.5f;

    protected override void Start()
    {
        base.Start();
        // For example, content 100 wide gives a radius of 50.
        _mRadius = content.sizeDelta.x * 0.5f;
    }

    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);

        Vector2 _mContentPos = content.anchoredPosition;
        // A drag to (80,60) has length 100, so with radius 50 the knob is clamped to (40,30).
        if (_mContentPos.magnitude > _mRadius)
        {
            _mContentPos = _mContentPos.normalized* _mRadius;
                SetContentAnchoredPosition(_mContentPos);
        }
    }
}
