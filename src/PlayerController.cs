using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
///     Класс, ответственный за управление ракетой, взаимодействие с окружающим миром и пр.
/// </summary>
public class PlayerController : MonoBehaviour {
    //Количество жизней
    public int Lives { get; set; }

    //Скорость полета
    public float Speed = 6f;

    //Сам игрок, стены и тд
    public LayerMask OnOrbitMask;

    //Сила Притяжения
    public GravityAttractor Attractor;

    //Сила прыжка
    public float JumpForce = 220f;

    private float minSwipeDist = 20;
    private float maxSwipeTime = 0.25f;

    //Время начала тапа
    private float fingerStartTime;

    //Спарки - партиклы на крыльях игрока
    public ParticleSystem SparksTop;
    public ParticleSystem SparksBot;

    //Массив с данными о ракетах, девйствиях по апгрейду и тд
    public SpaceShipObject[] Ships;

    //Текущая ракета
    public int CurrentShip;

    private bool _onOrbit;

    //передвижение игрока
    private Vector2 _moveAmount;

    private Vector2 _smoothMoveVelocity;
    private float _verticalLookRotation;
    private Transform _cameraTransform;
    private Rigidbody2D _rigidbody2D;
    private float _gravity;
    private bool _keyPressed;

    public static PlayerController Controller;

    private UnityAction _scoreUpListener;
    private Text _scoreText;
    private GameObject _gamePanel;

    //Можно ли переключить состояние гравитации
    private bool canSwitch;

    //Свайп
    private bool isSwipe;

    /// <summary>
    /// The first instance becomes Controller. Any later duplicate destroys its own GameObject.
    /// </summary>
    private void Awake() {
        if (Controller == null) {
            Controller = this;
        } else if (Controller != this) {
            Destroy(gameObject);
        }
        _rigidbody2D = GetComponent<Rigidbody2D>();
    }

    //вначале каждой игры
    private void Start()
    {
        // The ship index comes from GameControllerScript and must be set before Lives reads it.
        // Ships must contain that index.
        Controller.CurrentShip = GameControllerScript.Controller.CurrentShip;
        Lives = Ships[CurrentShip].MaxLives;

        // Rotation is frozen so collisions cannot spin the body. FixedUpdate builds velocity from
        // the transform's local axes, so a spin would turn it.
        GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        //выключаиии стандартную реализацию гравитации unity
        
        GetComponent<Rigidbody2D>().gravityScale = 0;

        //увеличиваие очки при событии сбора монеты
        _scoreUpListener = ScoreUp;
        EventManager.StartListening("ScoreUp", _scoreUpListener);

        // Lookups are by object name. A scene without ScoreText or GamePanel fails here or in
        // ScoreUp.
        _scoreText = GameObject.Find("ScoreText").GetComponent<Text>();
        _gamePanel = GameObject.Find("GamePanel");
    }

    /// <summary>
    ///     Увеличиваем счет игрока
    /// </summary>
    public void ScoreUp() {
        GameControllerScript.Controller.CurrentScore++;
        _scoreText.text = GameControllerScript.Controller.CurrentScore.ToString();

        // GamePanel must carry ScoreUpAnimation. The score text has to be updated first, because
        // the animation copies _scoreText.text when it builds its sequence.
        _gamePanel.GetComponent<ScoreUpAnimation>().StartScoreUpAnimation();
    }

    //Обновляиии каждый кадр. позиция игрока, ориентация игрока
    private void Update()
    {
        if (!GameControllerScript.Controller.IsDead)
        {
            TouchControl();
        }
        else
        {
            transform.position = transform.position;
            // FixedUpdate stops overriding velocity while dead, so this per-frame zeroing is what
            // holds the body still.
            _rigidbody2D.velocity = Vector2.zero;
        }

        if (Time.timeScale < 0)
        {
            transform.position = transform.position;
            _rigidbody2D.velocity = Vector2.zero;
        }

        // On Android the back button reports as Escape, so it also quits.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    /// <summary>
    ///     Контроль с мышки
    /// </summary>
    private void MouseControl() {
        //реализация подъема и спуска.
        if (Input.GetKeyDown(KeyCode.Space)) {
            _rigidbody2D.velocity = _rigidbody2D.velocity / 4;
            EventManager.TriggerEvent("JumpPlayer");
        }

        if (Input.GetKey(KeyCode.Space)) {
            _keyPressed = true;
            if (!_onOrbit) {
                _rigidbody2D.AddForce(transform.up * JumpForce);
            }
        }

        if (Input.GetKeyUp(KeyCode.Space)) {
            EventManager.TriggerEvent("GravityDown");
            _rigidbody2D.velocity = _rigidbody2D.velocity / 3;
            _keyPressed = false;
        }

        if (!_keyPressed) {
            EventManager.TriggerEvent("GravityDown");
        }
    }

    /// <summary>
    ///     Контроль с сенсора
    /// </summary>
    private void TouchControl() {
        // Every active touch is handled. Several held fingers each add JumpForce in the same
        // frame.
        foreach (var touch in Input.touches) {
            switch (touch.phase) {
                case TouchPhase.Began:
                    //Если вдруг касание кончится или вернется, то прыжок не будет тормозится
                    _rigidbody2D.velocity = _rigidbody2D.velocity / 2.5f;
                    _keyPressed = true;

                    // The timeScale check keeps touches from jumping while the game is paused or
                    // nearly paused.
                    if (!_onOrbit && Time.timeScale > 0.1f) {
                        EventManager.TriggerEvent("JumpPlayer");
                        _rigidbody2D.AddForce(transform.up * JumpForce);

                    }

                    break;
                case TouchPhase.Canceled:
                    _keyPressed = false;
                    EventManager.TriggerEvent("GravityDown");
                    _rigidbody2D.velocity = _rigidbody2D.velocity / 2.5f;
                    // Clearing _onOrbit on release lets the next touch add force even before the
                    // orbit collider reports an exit.
                    _onOrbit = false;

                    break;
                case TouchPhase.Ended:
                    _keyPressed = false;
                    EventManager.TriggerEvent("GravityDown");
                    _rigidbody2D.velocity = _rigidbody2D.velocity / 2.5f;
                    _onOrbit = false;

                    break;
                case TouchPhase.Moved:
                case TouchPhase.Stationary:
                    if (!_onOrbit && Time.timeScale > 0.1f) {
                        _rigidbody2D.AddForce(transform.up * JumpForce);
                    }

                    break;
            }
        }

        // GravityDown fires on every frame with no touch held, not only on release.
        if (!_keyPressed) {
            EventManager.TriggerEvent("GravityDown");
        }
    }


    private float SignedAngleBetween(Vector3 a, Vector3 b, Vector3 n) {
        // angle in [0,180]
        var angle = Vector3.Angle(a, b);
        var sign = Mathf.Sign(Vector3.Dot(n, a));

        // angle in [-179,180]
        var signed_angle = angle * sign;

        // angle in [0,360]

        return (signed_angle + 360) % 360;
    }

    /// <summary>
    ///     Изменение позиций игрока в полете к и одновременно в касательной к поверхности
    /// </summary>
    private void FixedUpdate() {
        if (!GameControllerScript.Controller.IsDead) {
            // Tangential speed is Speed times the distance to the attractor, so Speed acts as an
            // angular rate. Speed 6 at distance 2 gives 12. Local x is the tangent and local y the
            // radial part that is kept.
            var distance = Vector2.Distance(transform.position, Attractor.transform.position);
            //краная скорость к поверхности
            var verticalVelocity = transform.InverseTransformDirection(_rigidbody2D.velocity).y;

            //всегда ровно вдоль касательной.
            var newVelocity = new Vector2(Speed * distance, verticalVelocity);

            //переводим обратно в мировые координаты
            _rigidbody2D.velocity = transform.TransformDirection(newVelocity);
        }
    }

    /// <summary>
    ///     Управление игроком
    /// </summary>
    /// <param name="collision"></param>
    public void OnCollisionEnter2D(Collision2D collision) {
        if (collision.gameObject.tag == "Orbit") {
            _onOrbit = true;
            // GravityUp is sent on each new Orbit contact. Exiting sends nothing, so GravityDown
            // comes only from input.
            EventManager.TriggerEvent("GravityUp");
        }
    }

    public void OnCollisionExit2D(Collision2D collision) {
        if (collision.gameObject.tag == "Orbit") {
            _onOrbit = false;
        }
    }
}
