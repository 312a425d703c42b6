/*
 * Serializable holders for inspector-assigned text labels: a title plus previous-month and
 * current-month values for each of the income, spending and balance rows.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class IncomeOverviewLine
{
    public Text titleText;
    public Text valuePreviousMonthText;
    public Text valueCurrentMonthText;
}

[System.Serializable]
public class IncomeOverviewUI
{
    public IncomeOverviewLine incomeLine;
    public IncomeOverviewLine spendingLine;
    public IncomeOverviewLine balanceLine;
}
