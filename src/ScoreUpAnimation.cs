/*
 * Plays a score pop: the score text grows and fades in at its own position, flies to a corner
 * label, then hands its value to that corner text. Start records the starting scale, alpha and
 * anchored position so each run returns to them, and must run before StartScoreUpAnimation.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ScoreUpAnimation : MonoBehaviour
{
    public RectTransform ScoreTextTransform;
    public RectTransform ScoreTextCornerTransform;

    private UnityAction _scoreUpListener;
    private Vector3 _scaleText;
    private Vector3 _scaleTextCorner;
    private Vector3 _ancoredPosition;
    private float _alphaText;
    private Text _scoreText;
    private Text _scoreTextCorner;
    // Use this for initialization
    void Start ()
    {
        _scoreText = ScoreTextTransform.GetComponent<Text>();
        _scoreTextCorner = ScoreTextCornerTransform.GetComponent<Text>();
        _scaleText = ScoreTextTransform.localScale;
        _scaleTextCorner = ScoreTextCornerTransform.localScale;
        _alphaText = _scoreText.color.a;
        _ancoredPosition = ScoreTextTransform.anchoredPosition;

        // Hidden until the first animation scales it up.
        ScoreTextTransform.localScale = Vector3.zero;
    }

    public void StartScoreUpAnimation()
    {
        ScoreTextTransform.localScale = Vector3.zero;

        var sequence = DOTween.Sequence();
        // Timeline: 0 to 0.5 s grow and fade in while the corner fades out; 0.5 to 1 s move to the
        // corner and take its scale; at 1 s copy the text, show the corner, then hide and return
        // the mover instantly.
        sequence.Append(ScoreTextTransform.DOScale(_scaleText, 0.5f))
            .Insert(0, _scoreText.DOFade(_alphaText, 0.5f))
             .Insert(0, _scoreTextCorner.DOFade(0, 0.5f))
          .Append(ScoreTextTransform.DOAnchorPos(ScoreTextCornerTransform.anchoredPosition, 0.5f))
          .Insert(0.5f, ScoreTextTransform.DOScale(_scaleTextCorner, 0.5f))
          .Insert(1f, _scoreTextCorner.DOText(_scoreText.text, 0))
          .Append(_scoreTextCorner.DOFade(_alphaText, 0))
          .Append(_scoreText.DOFade(0, 0))
          .Append(ScoreTextTransform.DOAnchorPos(_ancoredPosition, 0));

        sequence.Play();
    }
}
