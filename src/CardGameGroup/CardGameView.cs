/*
 * Drives the opening of a card-matching game: CardGameView links model and controller and sets the
 * top menu, and CardGameCounter plays a 3-2-1-start countdown as soon as it awakes, then calls the
 * controller, which starts CardGameMain's animation. CardGameCell is one card that turns between a
 * back image and its face sprite when pressed, blocking input during the turn and then reporting
 * the reveal or hide to its CardGameMain owner. CardTypes maps zero-based card indexes to face
 * sprite names.
 */
using UnityEngine;
using System.Collections;
using Belvovo;
using CardGameGroup;

public class CardGameView : BaseView {



    [Space(35f)]

    public static CardGameView I;
    public CardGameModel cModel;
    [HideInInspector] public CardGameController cController;

    private const string cszResourcePath = "P_CardGameView";

    public CardGameCounter cCounter;
    public CardGameMain cMain;


    /// <summary>
    /// Links the group here; the top menu shows a home button and sets no back callback.
    /// </summary>
    public override void Awake()
    {
        I = this;
        base.Awake();

        cModel = new CardGameModel();
        cController = GetComponent<CardGameController>();

        cModel.LinkGroup(this, cController);
        cController.LinkGroup(this, cModel);

        TopMenuController.SetInterfaceTypes(TopMenuLeft.HomeButton, TopMenuRight.None, TopMenuTitle.TextTitle);
        TopMenuController.SetTextTitle("Fresh Game");
        TopMenuController.SetBackButtonCallback(null);
    }



    public override void LateAwake(ObjectMap parameters)
    {
        base.LateAwake(parameters);
        cModel.LinkParameters(parameters);
    }

    public override void OnDestroy()
    {
    }

    public override ViewTypes GetViewType()
    {
        return ViewTypes.CardGameView;
    }

    public override void ApplyThemeColor(Themes.BaseTheme theme)
    {
        base.ApplyThemeColor(theme);
    }

    public static BaseView Initializer(ObjectMap parameters)
    {
        CardGameView cgv = ResourceLoader.LoadUI(Root.Object, cszResourcePath, true).GetComponent<CardGameView>();
        cgv.CallLateAwake(parameters);
        return cgv;
    }

    public static ObjectMap Destroyer()
    {
        Destroy(I.cCounter);
        Destroy(I.cMain);
        return null;
    }
}

namespace CardGameGroup
{
    public class CardGameCell : MonoBehaviour
    {

        public UIButton ubCard;

        public string szCardType;
        public string szHiddenSprite;

        public bool bIsComplete;
        public bool bIsSelected;

        public CardGameMain cOwner;

        private const float cfFlipAniSpeed = 5f;

        /// <summary>
        /// hiddenSpriteInx 0 to 3 selects one of four back images, and any other value leaves
        /// szHiddenSprite unchanged; the card then starts at 180 degrees around Y.
        /// </summary>
        public void Initialize(CardGameMain owner, int hiddenSpriteInx)
        {
            cOwner = owner;

            switch(hiddenSpriteInx)
            {
                case 0:
                    szHiddenSprite = "game_card_img_09";
                    break;
                case 1:
                    szHiddenSprite = "game_card_img_10";
                    break;
                case 2:
                    szHiddenSprite = "game_card_img_11";
                    break;
                case 3:
                    szHiddenSprite = "game_card_img_12";
                    break;
            }

            transform.localEulerAngles = new Vector3(0f, 180f, 0f);
        }

        public void SetCardType(string str)
        {
            // The button and its click handler are set up on the first call only, so later calls
            // just change the face sprite, which becomes the button's normalSprite at once.
            if(ubCard == null)
            {
                ubCard = GetComponent<UIButton>();
                EventDelegate.Add(ubCard.onClick, new EventDelegate.Callback(OnCardPressed));
            }

            szCardType = str;
            ubCard.normalSprite = szCardType;
        }

        public void Flip(bool toRealCard = false)
        {
            // bIsSelected takes the target state before the animation begins.
            bIsSelected = toRealCard;
            StartCoroutine(_Flip(toRealCard));
        }

        IEnumerator _Flip(bool toRealCard)
        {
            Blocker.Show();

            // At speed 5, lerpT reaches 1 after about 0.2 seconds of frames; clamping to 1 makes
            // the loop end on the final value.
            float lerpT = 0f;
            while (lerpT < 1f)
            {
                float lastLerp = lerpT;
                lerpT += Time.deltaTime * cfFlipAniSpeed;
                if (lerpT > 1f)
                {
                    lerpT = 1f;
                }
                // The sprite is swapped once, on the frame where lerpT first crosses 0.5, halfway
                // through the turn; a step from 0.45 to 0.55 triggers it.
                if(lastLerp < 0.5f && lerpT >= 0.5f)
                {
                    if(toRealCard)
                    {
                        ubCard.normalSprite = szCardType;
                    }
                    else
                    {
                        ubCard.normalSprite = szHiddenSprite;
                    }
                }

                // The easing starts from 0 when revealing and from 180 when hiding.
                transform.localEulerAngles = new Vector3(0f, Easing.SineEaseOut(lerpT, toRealCard ? 0f : 180f, 180f, 0f), 0f);

                yield return null;
            }

            // After the turn the owner gets OnCardSelected for a reveal or ReleaseCard for a hide;
            // a cell with no owner just finishes.
            if (cOwner != null)
            {
                if (toRealCard)
                {
                    cOwner.OnCardSelected(this);
                }
                else
                {
                    cOwner.ReleaseCard();
                }
            }
            Blocker.Close();
        }

        public void SetComplete()
        {
            bIsComplete = true;
        }

        /// <summary>
        /// Completed cards ignore presses; otherwise a press turns the card toward the opposite of
        /// bIsSelected.
        /// </summary>
        public void OnCardPressed()
        {
            if(bIsComplete)
            {
                return;
            }

            Flip(!bIsSelected);
        }
    }

    public static class CardTypes
    {
        public const string A = "game_card_img_01";
        public const string B = "game_card_img_02";
        public const string C = "game_card_img_03";
        public const string D = "game_card_img_04";
        public const string E = "game_card_img_05";
        public const string F = "game_card_img_06";
        public const string G = "game_card_img_07";
        public const string H = "game_card_img_08";

        /// <summary>
        /// Builds the face sprite name from a zero-based index: Get(0) gives game_card_img_01 (A)
        /// and Get(7) gives game_card_img_08 (H).
        /// </summary>
        public static string Get(int index)
        {
            return "game_card_img_0" + (index + 1);
        }
    }

    public class CardGameCounter : MonoBehaviour
    {
        public UISprite us3;
        public UISprite us2;
        public UISprite us1;
        public UISprite usStart;

        Coroutine cCurRoutine;

        void Awake()
        {
            StartCoroutine("ShowProcess");
        }

        /// <summary>
        /// Stops the outer sequence by name and the step that is currently running.
        /// </summary>
        void OnDestroy()
        {
            StopCoroutine("ShowProcess");
            StopCoroutine(cCurRoutine);
        }

        /// <summary>
        /// All four sprites start transparent; after one second each number plays in turn, each
        /// yield waiting for its step to end, then the start sprite grows in, the whole counter
        /// slides away and the controller is told the countdown is over.
        /// </summary>
        IEnumerator ShowProcess()
        {
            Transform tm3 = us3.transform;
            Transform tm2 = us2.transform;
            Transform tm1 = us1.transform;
            us3.alpha = us2.alpha = us1.alpha = usStart.alpha = 0f;

            yield return new WaitForSeconds(1f);

            yield return cCurRoutine = StartCoroutine(CountAni(tm3, us3));
            yield return cCurRoutine = StartCoroutine(CountAni(tm2, us2));
            yield return cCurRoutine = StartCoroutine(CountAni(tm1, us1));

            yield return cCurRoutine = StartCoroutine(StartAni());

            yield return cCurRoutine = StartCoroutine(HideAni());

            CardGameView.I.cController.OnCounterFinished();
        }

        /// <summary>
        /// Lasts about one second: scale eases up in the first half and back down in the second,
        /// with the sprite fully opaque throughout.
        /// </summary>
        IEnumerator CountAni(Transform tm, UISprite us)
        {
            float lerpT = 0f;

            while (lerpT < 1f)
            {
                lerpT += Time.deltaTime;
                if (lerpT > 1f)
                {
                    lerpT = 1f;
                }

                float scale = 0f;
                float alpha = 1f;

                if (lerpT < 0.5f)
                {
                    scale = Easing.QuartEaseOut(lerpT, 0f, 1f, 0f);
                }
                else
                {
                    scale = Easing.QuartEaseIn(lerpT, 1f, -1f, 0f);
                }

                tm.localScale = new Vector3(scale, scale, 1f);
                us.alpha = alpha;

                yield return null;
            }
        }

        /// <summary>
        /// Grows the start sprite over about half a second, since lerpT advances at twice real
        /// time.
        /// </summary>
        IEnumerator StartAni()
        {
            Transform tm = usStart.transform;
            float lerpT = 0f;

            while (lerpT < 1f)
            {
                lerpT += Time.deltaTime * 2f;
                if (lerpT > 1f)
                {
                    lerpT = 1f;
                }

                float scale = Easing.QuartEaseOut(lerpT, 0f, 1f, 0f);

                tm.localScale = new Vector3(scale, scale, 1f);
                usStart.alpha = 1f;

                yield return null;
            }
        }

        /// <summary>
        /// Input stays blocked while the counter's own transform moves along local Y to 1500 over
        /// about half a second.
        /// </summary>
        IEnumerator HideAni()
        {
            Blocker.Show();
            Transform tm = transform;
            float lerpT = 0f;

            while (lerpT < 1f)
            {
                lerpT += Time.deltaTime * 2f;
                if (lerpT > 1f)
                {
                    lerpT = 1f;
                }

                float position = Easing.QuartEaseOut(lerpT, 0f, 1500f, 0f);

                tm.localPosition = new Vector3(0f, position, 0f);

                yield return null;
            }
            Blocker.Close();
        }
    }
}
