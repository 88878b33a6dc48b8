/*
 * Lays the credits out on a wheel: each text is a child of _textsParent, rotated about z by the
 * running sum of AdditionalAngle, and scrolling rotates the parent so lines sweep through view.
 * Only entries whose angle falls inside _textVisibilityRange stay spawned; _usedTexts holds them
 * in order and maps to entries _topId through _bottomId. The ScrollRect serves as the input, sized
 * by summed row heights, and OnScroll turns its normalized position into a parent rotation, then
 * spawns and despawns at both ends. Entries are built when the enter transition finishes and
 * returned to the pool on exit.
 */
using System.Collections.Generic;
using Evdarel.UiSystem.BaseTypes;
using Evdarel.UiSystem.Window;
using Ralvevik.BlindUtilities.DebugUtilities;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Evdarel.UiImplementation.Windows.Credits
{
    public class CreditsWindow : WindowController
    {
        [SerializeField] private ScrollRect _scrollRect;
        [SerializeField] private Vector2 _textVisibilityRange;
        [SerializeField] private Transform _textsParent;

        [SerializeField] private float _startingAngle;

        private CreditsContentProxy _contentRepository;
        private CreditsText.MemoryPool _textMemoryPool;

        private List<CreditsText> _usedTexts;

        private int _bottomId;
        private int _topId;
        private float _lastYPos;
        private int _entriesCount;
        private float _totalAngle;

        [Inject]
        private void Init(CreditsContentProxy contentRepository, CreditsText.MemoryPool textMemoryPool)
        {
            _contentRepository = contentRepository.AssertNotNull();
            _textMemoryPool = textMemoryPool.AssertNotNull();

            NotifyEnterTransitionFinished += SetupCredits;
            NotifyExitTransitionFinished += ClearCredits;

            _usedTexts = new List<CreditsText>();
            _lastYPos = 0;
            _entriesCount = _contentRepository.CreditsEntries.Count;
            _textsParent.localEulerAngles = Vector3.zero;
            // Runs once per injection, so _totalAngle is summed only here.
            SetContentRectSize();
        }

        /// <summary>
        /// Sets the content height to the sum of each entry's YSize, so heights 40, 40 and 80 give
        /// 160. It also adds up every AdditionalAngle into _totalAngle for OnScroll.
        /// </summary>
        private void SetContentRectSize()
        {
            Vector2 size = _scrollRect.content.sizeDelta;
            float height = 0;
            IReadOnlyList<CreditsEntry> entries = _contentRepository.CreditsEntries;
            for(int i = 0; i < entries.Count; i++)
            {
                CreditsTextFormat format = _contentRepository.GetTextFormat(entries[i].EntryType);
                height += format.YSize;
                _totalAngle += format.AdditionalAngle;
            }

            size.y = height;

            _scrollRect.content.sizeDelta = size;
        }

        private void SetupCredits(IUiController _)
        {
            _scrollRect.velocity = Vector2.zero;
            // Starts from the top with the wheel unrotated, so the first entry sits at
            // _startingAngle; CreditsEntries must not be empty.
            _scrollRect.normalizedPosition = Vector2.one;
            _textsParent.localRotation = Quaternion.identity;
            CreditsEntry entry = _contentRepository.CreditsEntries[0];

            AddElementAtBottom(entry);
            _bottomId = 0;
            _topId = 0;
            // Fills downward until the newest element reaches the upper visibility bound or no
            // entries remain. Because spawning starts at index 0 and is contiguous,
            // _usedTexts.Count is the next entry index.
            while (_bottomId < _entriesCount - 1 && ElementAngle(_usedTexts.Count - 1) < _textVisibilityRange.y)
            {
                entry = _contentRepository.CreditsEntries[_usedTexts.Count];
                AddElementAtBottom(entry);
                _bottomId = _usedTexts.Count - 1;
            }

            _lastYPos = 0;

            _scrollRect.onValueChanged.AddListener(OnScroll);
        }

        private float ElementAngle(int id)
        {
            CreditsText text = _usedTexts[id];
            // Measures the text's left direction against world up about the forward axis and maps
            // it into 0 to 360, so a signed -30 becomes 330.
            float angle = Vector3.SignedAngle(Vector3.up, -text.transform.right, Vector3.forward);
            return angle < 0 ? angle + 360 : angle;
        }

        private void ClearCredits(IUiController _)
        {
            for (int i = 0; i < _usedTexts.Count; i++)
            {
                _textMemoryPool.Despawn(_usedTexts[i]);
            }

            _usedTexts.Clear();

            _scrollRect.onValueChanged.RemoveListener(OnScroll);
        }

        private void AddElementAtBottom(CreditsEntry entry)
        {
            CreditsText textObject = _textMemoryPool.Spawn(entry, _textsParent);
            if (_usedTexts.Count == 0)
            {
                textObject.transform.localEulerAngles = Vector3.forward * _startingAngle;
            }
            else
            {
                Vector3 lastEuler = _usedTexts[_usedTexts.Count - 1].transform.localEulerAngles;
                // The gap before an entry comes from that entry's own format.
                float addAngle = _contentRepository.GetTextFormat(entry.EntryType).AdditionalAngle;
                textObject.transform.localEulerAngles = lastEuler + addAngle * Vector3.forward;
            }
            _usedTexts.Add(textObject);
        }

        private void AddElementAtTop(CreditsEntry entry)
        {
            CreditsText textObject = _textMemoryPool.Spawn(entry, _textsParent);
            if (_usedTexts.Count == 0)
            {
                textObject.transform.localEulerAngles = Vector3.forward * _startingAngle;
            }
            else
            {
                Vector3 firstEuler = _usedTexts[0].transform.localEulerAngles;
                // The caller has already decremented _topId, so _topId + 1 is the element
                // currently first. Subtracting its gap mirrors AddElementAtBottom.
                float addAngle = _contentRepository.GetTextFormat(_contentRepository.CreditsEntries[_topId + 1].EntryType)
                                                    .AdditionalAngle;
                textObject.transform.localEulerAngles = firstEuler - addAngle * Vector3.forward;
            }

            _usedTexts.Insert(0, textObject);
        }

        private void OnScroll(Vector2 newPos)
        {
            if(_usedTexts.Count == 0)
            {
                return;
            }

            // Normalized y is 1 at the top, so a falling value means scrolling down.
            bool goingDown = _lastYPos > newPos.y;
            float lastAngle = ElementAngle(_usedTexts.Count - 1);
            
            // Once the last spawned element sits within 90 degrees of up, further downward
            // scrolling is undone by restoring the previous position.
            if ((lastAngle < 90 || lastAngle > 270) && goingDown)
            {
                _scrollRect.normalizedPosition = new Vector2(0, _lastYPos);
                return;
            }

            // Rotation grows with distance from the top: with _totalAngle 300 and y 0.75 the
            // parent turns -75 degrees about z.
            _textsParent.localEulerAngles = -(1 - newPos.y) * _totalAngle * Vector3.forward;

            if (goingDown)
            {
                SpawnBottomRemoveTop();
            }
            else
            {
                SpawnTopRemoveBottom();
            }

            _lastYPos = newPos.y;
        }

        private void SpawnBottomRemoveTop()
        {
            float angle = ElementAngle(_usedTexts.Count - 1);
            // Appends entries while the last one is strictly inside the range, then trims leading
            // elements that have left it, always keeping at least one.
            while (_bottomId < _entriesCount - 1 && angle < _textVisibilityRange.y && angle > _textVisibilityRange.x)
            {
                _bottomId += 1;
                CreditsEntry entry = _contentRepository.CreditsEntries[_bottomId];
                AddElementAtBottom(entry);
                angle = ElementAngle(_usedTexts.Count - 1);
            }

            angle = ElementAngle(0);
            while (_topId < _bottomId && (angle < _textVisibilityRange.x || angle > _textVisibilityRange.y))
            {
                _topId += 1;
                _textMemoryPool.Despawn(_usedTexts[0]);
                _usedTexts.RemoveAt(0);
                angle = ElementAngle(0);
            }
        }

        private void SpawnTopRemoveBottom()
        {
            float angle = ElementAngle(0);
            // Mirrors SpawnBottomRemoveTop: prepends while the first element is inside the range,
            // then trims trailing elements outside it, keeping at least one.
            while (_topId > 0 && angle > _textVisibilityRange.x && angle < _textVisibilityRange.y)
            {
                _topId -= 1;
                var entry = _contentRepository.CreditsEntries[_topId];
                AddElementAtTop(entry);
                angle = ElementAngle(0);
            }

            angle = ElementAngle(_usedTexts.Count - 1);
            while (_bottomId > _topId && _bottomId < _entriesCount && (angle > _textVisibilityRange.y || angle < _textVisibilityRange.x))
            {
                _bottomId -= 1;
                _textMemoryPool.Despawn(_usedTexts[_usedTexts.Count - 1]);
                _usedTexts.RemoveAt(_usedTexts.Count - 1);
                angle = ElementAngle(_usedTexts.Count - 1);
            }
        }

        protected override void OnDestroyImpl()
        {
            NotifyEnterTransitionFinished -= SetupCredits;
            NotifyExitTransitionFinished -= ClearCredits;
            _scrollRect.onValueChanged.RemoveListener(OnScroll);
        }
    }
}
