/*
 * Provides a two-state toggle built from a Button and two child images named "On" and "Off", where
 * the visible child marks the state. Awake looks up the parts and reads the starting state from
 * which child is active. Switch flips the state and raises OnChangeState, while SetState changes
 * the visuals and the value without raising the event.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CrossPromoSystem.UI
{
    public class SwitchButton : MonoBehaviour
    {
        [SerializeField]
        Button _button;
        [SerializeField]
        Image _onState;
        [SerializeField]
        Image _offState;

        bool _isOn;

        public bool IsOn
        {
            get { return _isOn; }
        }

        public event System.Action<bool> OnChangeState;

        void Awake()
        {
            // These lookups overwrite any references assigned in the Inspector, so the object
            // needs a Button and children named "On" and "Off" that carry Image components.
            _button = GetComponent<Button>();
            _button.onClick.AddListener(Switch);
            _onState = transform.Find("On").GetComponent<Image>();
            _offState = transform.Find("Off").GetComponent<Image>();
            _isOn = GetState();
        }

        bool GetState()
        {
            // Exactly one active child sets the state; both or neither active is treated as off
            // and normalised by SetState(false), which shows only the Off child.
            if (_onState.gameObject.activeSelf && !_offState.gameObject.activeSelf)
            {
                _button.targetGraphic = _onState;
                return true;
            }
            else if (!_onState.gameObject.activeSelf && _offState.gameObject.activeSelf)
            {
                _button.targetGraphic = _offState;
                return false;
            }
            else
            {
                _button.targetGraphic = _offState;
                SetState(false);
                return false;
            }
        }

        public void Switch()
        {
            SetState(!_isOn);

            if (OnChangeState != null)
                OnChangeState(_isOn);
        }

        public void Show()
        {
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);
        }

        public void Hide()
        {
            if (gameObject.activeSelf)
                gameObject.SetActive(false);
        }

        /// <summary>
        /// targetGraphic follows the visible image, so the button's transitions tint the one on
        /// screen.
        /// </summary>
        public void SetState(bool on)
        {
            _isOn = on;

            if (_isOn)
            {
                _button.targetGraphic = _onState;
                _onState.gameObject.SetActive(true);
                _offState.gameObject.SetActive(false);
            }
            else
            {
                _button.targetGraphic = _offState;
                _onState.gameObject.SetActive(false);
                _offState.gameObject.SetActive(true);
            }
        }

    }
}
