/*
 * Shows a finance summary for coins and credits, comparing the previous month with the current
 * one, and then rolls the month over. Start first fills every label from the stored GameStatus
 * balances. It then copies each current IncomeOverview into the previous slot, resets the current
 * one to zero and saves. Because of that order, the popup shows the figures from before the
 * rollover. Opening it again would show the month just closed as previous and zeros as current.
 */
using UnityEngine;
using UnityEngine.UI;

public class IncomeOverviewPopup : GenericPopup
{
    [SerializeField]
    private Text tileText;

    [SerializeField]
    private Text financesText;
    [SerializeField]
    private Text previousMonthText;
    [SerializeField]
    private Text currentMonthText;
    [SerializeField]
    private Text currentBalanceText;
    [SerializeField]
    private Text currentValueCoinsBalanceText;
    [SerializeField]
    private Text currentValueCreditsBalanceText;

    /// <summary>
    /// Each IncomeOverviewUI holds an income line, a spending line and a balance line. Each line
    /// has a title and one value text per month column.
    /// </summary>
    [SerializeField]
    private IncomeOverviewUI coinsStats;
    [SerializeField]
    private IncomeOverviewUI creditsStats;

    public override void Start()
    {
        base.Start();

        // This must run before the rollover below. If the order were reversed, the current-month
        // column would show only zeros.
        UpdateTexts();

        GameStatus.CoinsPreviousBalance = GameStatus.CoinsCurrentBalance;
        GameStatus.CreditsPreviousBalance = GameStatus.CreditsCurrentBalance;

        // New objects are assigned here, which leaves the previous-month entries holding the
        // values just moved into them.
        GameStatus.CoinsCurrentBalance = new IncomeOverview(0, 0);
        GameStatus.CreditsCurrentBalance = new IncomeOverview(0, 0);
        // The rollover is saved as soon as the popup starts, not when it closes.
        GameStatus.SaveGameStatus();
    }

    private void UpdateTexts()
    {
        tileText.text = TextLoaderManager.GetText(TextIds.IncomeOverview.ToString());

        financesText.text = TextLoaderManager.GetText(TextIds.Finances.ToString());
        previousMonthText.text = TextLoaderManager.GetText(TextIds.PreviousMonth.ToString());
        currentMonthText.text = TextLoaderManager.GetText(TextIds.CurrentMonth.ToString());
        currentBalanceText.text = TextLoaderManager.GetText(TextIds.CurrentBalance.ToString());

        coinsStats.incomeLine.titleText.text = TextLoaderManager.GetText(TextIds.Income.ToString());
        // N0 formats with group separators and no decimals; 12345 shows as 12,345 under an en-US
        // culture.
        coinsStats.incomeLine.valuePreviousMonthText.text = GameStatus.CoinsPreviousBalance.income.ToString("N0");
        coinsStats.incomeLine.valueCurrentMonthText.text = GameStatus.CoinsCurrentBalance.income.ToString("N0");

        coinsStats.spendingLine.titleText.text = TextLoaderManager.GetText(TextIds.Spending.ToString());
        coinsStats.spendingLine.valuePreviousMonthText.text = GameStatus.CoinsPreviousBalance.spending.ToString("N0");
        coinsStats.spendingLine.valueCurrentMonthText.text = GameStatus.CoinsCurrentBalance.spending.ToString("N0");

        coinsStats.balanceLine.titleText.text = TextLoaderManager.GetText(TextIds.Balance.ToString());

        // The balance is derived rather than stored. Income 500 and spending 800 give -300, which
        // the branch below shows in red; zero or more shows in green.
        int previousBalance = GameStatus.CoinsPreviousBalance.income - GameStatus.CoinsPreviousBalance.spending;
        int currentBalance = GameStatus.CoinsCurrentBalance.income - GameStatus.CoinsCurrentBalance.spending;

        if (previousBalance < 0)
        {
            coinsStats.balanceLine.valuePreviousMonthText.text = GeneralFunctions.ColoredText(previousBalance.ToString("N0"), Color.red);
        }
        else
        {
            coinsStats.balanceLine.valuePreviousMonthText.text = GeneralFunctions.ColoredText(previousBalance.ToString("N0"), Color.green);
        }

        if (currentBalance < 0)
        {
            coinsStats.balanceLine.valueCurrentMonthText.text = GeneralFunctions.ColoredText(currentBalance.ToString("N0"), Color.red);
        }
        else
        {
            coinsStats.balanceLine.valueCurrentMonthText.text = GeneralFunctions.ColoredText(currentBalance.ToString("N0"), Color.green);
        }


        // The credits block repeats the coin layout line for line, using the credits figures.
        creditsStats.incomeLine.titleText.text = TextLoaderManager.GetText(TextIds.Income.ToString());
        creditsStats.incomeLine.valuePreviousMonthText.text = GameStatus.CreditsPreviousBalance.income.ToString("N0");
        creditsStats.incomeLine.valueCurrentMonthText.text = GameStatus.CreditsCurrentBalance.income.ToString("N0");

        creditsStats.spendingLine.titleText.text = TextLoaderManager.GetText(TextIds.Spending.ToString());
        creditsStats.spendingLine.valuePreviousMonthText.text = GameStatus.CreditsPreviousBalance.spending.ToString("N0");
        creditsStats.spendingLine.valueCurrentMonthText.text = GameStatus.CreditsCurrentBalance.spending.ToString("N0");

        creditsStats.balanceLine.titleText.text = TextLoaderManager.GetText(TextIds.Balance.ToString());

        int previousCreditsBalance = GameStatus.CreditsPreviousBalance.income - GameStatus.CreditsPreviousBalance.spending;
        int currentCreditsBalance = GameStatus.CreditsCurrentBalance.income - GameStatus.CreditsCurrentBalance.spending;

        if (previousCreditsBalance < 0)
        {
            creditsStats.balanceLine.valuePreviousMonthText.text = GeneralFunctions.ColoredText(previousCreditsBalance.ToString("N0"), Color.red);
        }
        else
        {
            creditsStats.balanceLine.valuePreviousMonthText.text = GeneralFunctions.ColoredText(previousCreditsBalance.ToString("N0"), Color.green);
        }

        if (currentCreditsBalance < 0)
        {
            creditsStats.balanceLine.valueCurrentMonthText.text = GeneralFunctions.ColoredText(currentCreditsBalance.ToString("N0"), Color.red);
        }
        else
        {
            creditsStats.balanceLine.valueCurrentMonthText.text = GeneralFunctions.ColoredText(currentCreditsBalance.ToString("N0"), Color.green);
        }


        // These two labels show running totals, not monthly figures.
        currentValueCoinsBalanceText.text = GameStatus.TotalCoins.ToString("N0");
        currentValueCreditsBalanceText.text = GameStatus.TotalCredits.ToString("N0");
    }

    public override void PerformClickActionsPopup(GameObject button, int id)
    {
        base.PerformClickActionsPopup(button, id);

        // Closing needs no extra save, because Start has already saved the rollover.
        if (button.name == "CloseButton")
        {
            ClosePopup();
        }
    }
}
