/*
 * Shows end-of-level results by counting four labels up one after another: enemies killed,
 * accuracy, money, then experience. Each label fills over fillingTime seconds of unscaled time, so
 * the count is unaffected by Time.timeScale. SetOnFinishedValues starts the sequence, and each
 * stage writes its exact final value and hands over to the next. A click on the panel writes all
 * final values at once and stops.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LevelClearedFillLabels : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private Text textEnemyKilled;
    [SerializeField] private Text textAccuracy;
    [SerializeField] private Text textMoneyAmount;
    [SerializeField] private Text textExpAmount;

    private int countEnemyDie;
    private int earnedMoney;
    private int gainedExp;
    private int accuracyPercentage;

    private float currentValue;
    private float currentFillingSpeed;
    
    private const float textZoomFactor = 1.2f;
    private const string TEXT_ENEMY_KILLED = "ENEMY KILLED: ";
    private const string TEXT_ACCURACY = "ACCURACY: ";
    private const string TEXT_MONEY = "MONEY EARNED: ";
    private const string TEXT_EXPERIENCE = "EXPERIENCE GAINED: ";

    private int defaultFontSize;

    [SerializeField] private Mode mode;

    private enum Mode
    {
        None,
        FillingEnemyKilled,
        FillingAccuracy,
        FillingMoneyAmount,
        FillingExpAmount
    }

    [SerializeField] private float fillingTime = 1.5f;

    private void Awake()
    {
        defaultFontSize = textAccuracy.fontSize;
    }

    private void Update()
    {
        switch (mode)
        {
            // Unknown modes share the None case, so nothing updates until SetOnFinishedValues or a
            // stage switch sets a filling mode.
            default:
            case Mode.None: return;
            case Mode.FillingEnemyKilled:
                currentValue += currentFillingSpeed * Time.unscaledDeltaTime;
                textEnemyKilled.text = TEXT_ENEMY_KILLED + (int)currentValue;
                
                // currentValue usually overshoots the target in its last frame, so the stage
                // switch rewrites the label with the exact count.
                if (currentValue >= countEnemyDie)
                {
                    SetToFillingAccuracy();
                }
                break;
            
            case Mode.FillingAccuracy:
                currentValue += currentFillingSpeed * Time.unscaledDeltaTime;
                textAccuracy.text = TEXT_ACCURACY + (int)currentValue + "%";
                
                if (currentValue >= accuracyPercentage)
                {
                    SetToFillingMoney();
                }
                break;
            
            case Mode.FillingMoneyAmount:
                currentValue += currentFillingSpeed * Time.unscaledDeltaTime;
                textMoneyAmount.text = TEXT_MONEY+ (int)currentValue;
                
                if (currentValue >= earnedMoney)
                {
                    SetToFillingExpAmount();
                }
                break;
            
            case Mode.FillingExpAmount:
                currentValue += currentFillingSpeed * Time.unscaledDeltaTime;
                textExpAmount.text = TEXT_EXPERIENCE + Mathf.Round(currentValue);

                if (currentValue >= gainedExp)
                {
                    SetToFinished();
                }
                break;

        }
    }

    public void SetOnFinishedValues(int countEnemyDie, int earnedMoney, float gainedExp)
    {
        this.countEnemyDie = countEnemyDie;
        this.earnedMoney = earnedMoney;
        // Experience is a third of the passed value put through RoundTo5, and accuracy is
        // AccuracyRatio truncated to a whole percent, so 0.934 gives 93.
        this.gainedExp = (gainedExp * (1f/3f)).RoundTo5();
        this.accuracyPercentage = (int)(AccuracyManager.instance.AccuracyRatio * 100f);
        // Only accuracy above 90 percent counts; showManager false makes the contract manager
        // defer its notification instead of starting it here.
        if (accuracyPercentage > 90) Contracts.ContractsManager.instance.IncrementGoal(Contracts.GoalType.GainAccuracy, false);
        
        mode = Mode.FillingEnemyKilled;
        
        // Only the enemy-killed label is enlarged here; SetToFillingAccuracy restores its size
        // when its count finishes.
        textEnemyKilled.fontSize = (int)(defaultFontSize * textZoomFactor);

        currentFillingSpeed = CalculateFillingSpeed(countEnemyDie);

        currentValue = 0f;
    }

    /// <summary>
    /// With the default 1.5 seconds, 30 kills fill at 20 per second; a value of 0 gives speed 0,
    /// and since 0 already meets the target, the stage advances on the next frame.
    /// </summary>
    private float CalculateFillingSpeed(int value)
    {
        return value / fillingTime;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Writes every final value and resets every font size regardless of which stage was
        // running, then stops updating.
        textEnemyKilled.text = TEXT_ENEMY_KILLED + countEnemyDie;
        textEnemyKilled.fontSize = defaultFontSize;
        
        textAccuracy.text = TEXT_ACCURACY + accuracyPercentage + "%";
        textAccuracy.fontSize = defaultFontSize;
        
        textMoneyAmount.text = TEXT_MONEY + earnedMoney;
        textMoneyAmount.fontSize = defaultFontSize;
        
        textExpAmount.text = TEXT_EXPERIENCE + gainedExp;
        textExpAmount.fontSize = defaultFontSize;
        
        mode = Mode.None;
    }

    private void SetToFillingAccuracy()
    {
        textEnemyKilled.text = TEXT_ENEMY_KILLED + countEnemyDie;
        textEnemyKilled.fontSize = defaultFontSize;
        
        mode = Mode.FillingAccuracy;
        currentFillingSpeed = CalculateFillingSpeed(accuracyPercentage);
        currentValue = 0f;
    }

    private void SetToFillingMoney()
    {
        textAccuracy.text = TEXT_ACCURACY + accuracyPercentage + "%";

        mode = Mode.FillingMoneyAmount;
        currentFillingSpeed = CalculateFillingSpeed(earnedMoney);
        currentValue = 0f;
    }

    private void SetToFillingExpAmount()
    {
        textMoneyAmount.text = TEXT_MONEY + earnedMoney;

        mode = Mode.FillingExpAmount;
        currentFillingSpeed = CalculateFillingSpeed(gainedExp);
        currentValue = 0f;
    }

    private void SetToFinished()
    {
        // Writes the final experience value; during counting this stage rounds currentValue with
        // Mathf.Round, while the other stages truncate it.
        textExpAmount.text = TEXT_EXPERIENCE + ExtensionMethods.RoundTo5(gainedExp);
        mode = Mode.None;
        currentValue = 0f;
    }

    
}
