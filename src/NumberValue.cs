/*
 * Holds a non-negative number as an integer mantissa _decimal and a decimal scale _columnCount,
 * where value = _decimal / 10^_columnCount and a negative scale stands for trailing zeros.
 * Constructors and SetNumberValue fill the pair from a float, a double, a raw long with a scale,
 * or a ConstGameData entry, and NUM_LIST supplies the powers of ten used for scaling. Arithmetic
 * methods change the instance in place; Multiplied and Plus drop low digits to stay within 19
 * digits and then call CheckAndReplace to cap huge values. GetValue formats the value for display
 * as a leading group, two more digits and Column suffixes, while GetInt and CalcDiv read it back
 * as numbers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 数値を扱うクラス
/// 小数点を含めると19桁（正直4e18くらいまでいける）
/// </summary>
[System.Serializable]
public class NumberValue {
    // とりあえず小数点も含めて19桁を想定しておく…
    private const int MaxSize = 19;

    /// <summary>
    /// Powers of ten from 10^0 to 10^19, indexed by exponent. The list has 20 entries, and the last
    /// is still below ulong's maximum of about 1.8e19. An index above 19 throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public static List<ulong> NUM_LIST = new List<ulong>() { 
            1,
            10,
            100,
            1000,
            10000,
            100000,
            1000000,
            10000000,
            100000000,
            1000000000,
            10000000000,
            100000000000,
            1000000000000,
            10000000000000,
            100000000000000,
            1000000000000000,
            10000000000000000,
            100000000000000000,
            1000000000000000000,
            10000000000000000000
        };

    /// <summary>
    /// Digits of the value with no point: 12.5 is held as 125 with _columnCount 1.
    /// </summary>
    public ulong _decimal;
    /// <summary>
    /// Digits after the point. A negative count adds that many zeros, so 15 with -3 stands for
    /// 15000.
    /// </summary>
    public int _columnCount;

    public NumberValue() {}

    public NumberValue(float value) {
        SetNumberValue(value);
    }

    /// <summary>
    /// Reads the raw long for constData and uses the shared magnification as the scale, so a raw
    /// 150 with magnification 2 stands for 1.5.
    /// </summary>
    public NumberValue (ConstGameData.CONSTDATA constData)
    {
        SetNumberValue(ConstGameData.getInstance().GetValue(constData), ConstGameData.getInstance().constdata.magnification );
    }

    public NumberValue(long value, int column) {
        SetNumberValue(value, column);
    }

    public NumberValue (double value) {
        SetNumberValue(value);
    }

    /// <summary>
    /// Integer-part digit count: 12345 with scale 2 gives 5 - 2 = 3, for 123.45. A negative scale
    /// adds its zeros, and a result of 0 or less means the value is below 1.
    /// </summary>
    public int GetLength() {
        return _decimal.ToString().Length - _columnCount;
    }

    /// <summary>
    /// 大きすぎる数を雑に収める
    /// </summary>
    public void CheckAndReplace() {
        // Integer digits, as in GetLength; when the scale is positive, the next step counts the
        // fraction digits too.
        int Length = _decimal.ToString().Length - _columnCount;
        if(_columnCount > 0){
            Length = _decimal.ToString().Length;
        }
        if( Length >= 4){
            int count = 0;
            // count is the number of three-digit groups after the leading one, worked out as
            // GetValue does it: 7 digits give 2, and 9 digits also give 2.
            if(Length % 3 == 0){
                count = Length / 3 - 1;
            } else {
                count = Length / 3;
            }
            // Mirrors GetValue's first = 5 + (count - 5) / 26, which passes 30 once count reaches
            // 681; at that point count >= 31 is already true.
            if(count >= 31 && 5 + (count-5)/26 >= 31)
            {
                // The cap 99999 with scale -2038 has 2043 integer digits, so its count is 680 and
                // the cap itself does not trip the test again. GetValue shows it as 999.99
                // followed by two suffixes, both from Column value 30.
                _decimal = 99999;
                _columnCount = -2038;
            }
        }
    }

    public string GetValue() {
        int Length = _decimal.ToString().Length - _columnCount;
        if( _decimal == 0)
        {
            return "0";
        }

        // For example 5 with scale 3, which is 0.005, gives 1 - 3 = -2.
        if(Length < 0){
            // 桁数がおかしいよ！！！！
            return "0";
        }

        // Fraction digits are cut, not rounded: 12399 with scale 2 shows as 123.
        string displayValue = _decimal.ToString();
        if(_columnCount > 0){
            displayValue = displayValue.Substring(0, displayValue.Length - _columnCount);
            Length = displayValue.ToString().Length;
        }

        Column first = Column.none;
        Column second = Column.none;
        string defValue = string.Empty;
        string subValue = string.Empty;
        
        // Values between 0 and 1 land here: 0.5, held as 5 with scale 1, has no digits left after
        // the cut.
        if(Length == 0){
            return "0";
        } 
        else if( Length <=3){
            // 1,2,3桁
            if(_columnCount < 0)
            {
                // Up to three integer digits print in full, followed by the zeros of a negative
                // scale: 12 with scale -1 gives 120.
                for (int i = 0; i < System.Math.Abs(_columnCount); i++) {
                    displayValue += "0";
                }
            }
            return displayValue;
        }
        else if (Length >= 4){
            int loopCount = 0;
            // The padding keeps the two digits after the leading group in range even when the
            // digit string is short. For 15 with scale -3, Length is 5 and the string is 15000000,
            // so the result is 15.00 with Column 1.
            displayValue +="000000";
            int offset;
            // offset is the size of the leading group, from 1 to 3, and loopCount is the number of
            // groups after it. 1234567 gives offset 1 and loopCount 2, so it shows as 1.23 with
            // Column 2.
            if(Length % 3 == 0){
                offset = 3;
                loopCount = Length / 3 - 1;
            } else {
                offset = Length % 3;
                loopCount = Length / 3;
            }

            defValue = displayValue.Substring(0, offset);
            subValue = displayValue.Substring(offset,2 );

            if(loopCount >= 31)
            {
                // From 31 groups on, the suffix has two parts: second cycles through 5 to 30, and
                // first climbs from 6. 31 groups give first 6 and second 5; 57 groups give first 7
                // and second 5.
                second = (Column) (5 +  (loopCount-5) % 26);
                first =  (Column) (5 +  (loopCount-5) / 26);
            }
            else
            {
                // Below 31 groups, the group count is used as the suffix itself, and from 5 groups
                // on Column.a is put in front of it.
                second = (Column) (loopCount);
                if ((int)second >= 5)
                {
                    first = Column.a;
                }
                else
                {
                    first = Column.none;
                }
            }

            // first is printed only when its int value is not 0.
            string retValue = string.Format("{0}.{1}{2}{3}",
                defValue,
                subValue, 
                (int)first == 0 ? string.Empty : first.ToString(), 
                second.ToString());

            return retValue;
        }
       
        return "0";
    }

    public void SetNumberValue(float value) {
        // The digit count after the "." in the float's string form sets the scale, for example 1.5
        // gives 15 with scale 1. The invariant culture always writes "." as the decimal separator.
        var splitData = value.ToString(System.Globalization.CultureInfo.InvariantCulture).Split('.');
        if( splitData.Length >= 2){
            // 小数点含む
            _columnCount = splitData[1].Length;
            // The product is rounded, as the float multiply can come out just below, for example
            // 22.99999 for a stored 2.3.
            _decimal = (ulong)Math.Round(value *  NUM_LIST[_columnCount] );
        } else {
            // 小数点含まない
            _columnCount = 0;
            // With no "." in the string, the value is whole, so it is cast straight to the
            // mantissa with scale 0.
            _decimal = (ulong)value;
        }

    }

    /// <summary>
    /// Same scheme as the float overload: 0.25 gives 25 with scale 2.
    /// </summary>
    public void SetNumberValue(double value) {
        var splitData = value.ToString(System.Globalization.CultureInfo.InvariantCulture).Split('.');
        if( splitData.Length >= 2){
            // 小数点含む
            _columnCount = splitData[1].Length;
            _decimal = (ulong)Math.Round(value *  NUM_LIST[_columnCount] );
        } else {
            // 小数点含まない
            _columnCount = 0;
            _decimal = (ulong)value;
        }
    }

    /// <summary>
    /// Copies both fields into a new instance, so changes to the clone leave this one as it was;
    /// Power and OrbData's cost loop rely on that.
    /// </summary>
    public NumberValue Clone() {
        return new NumberValue(){
            _decimal = _decimal,
            _columnCount = _columnCount
        };
    }

    /// <summary>
    /// Takes the pair as given, with no check; a negative long wraps when cast to ulong.
    /// </summary>
    public void SetNumberValue(long value, int column) {
        this._decimal = (ulong)value;
        this._columnCount = column;
    }

    public void Multiplied(double value) {
        // The double goes through SetNumberValue(double), so 1.5 multiplies as 15 with scale 1.
        Multiplied(new NumberValue(value));
    }

    public void Multiplied(NumberValue value) {
        // Works on local copies of value's fields, so value itself keeps its digits.
        ulong _decimal = value._decimal;
            int _columnCount = value._columnCount;

        int MotherLength = this._decimal.ToString().Length;
        int OtherLength = _decimal.ToString().Length;

        // An a-digit number times a b-digit number is below 10^(a+b), so keeping the digit total
        // at 19 or less keeps the product within ulong.
        int TotalDigit = MotherLength + OtherLength;
        if (TotalDigit > MaxSize) {

            // 乗算したら桁が入りきらなくなるとき。。
            int OverFlowDigit = TotalDigit - MaxSize; // 桁数調整が必要な数
            // The longer mantissa is cut first, by up to the difference in lengths, and any
            // overflow left is split, half rounded up from each side. With 12 and 10 digits the
            // overflow is 3: this loses 2 digits, then both lose 1, leaving 9 and 9.
            if (MotherLength > OtherLength) {
                    // 少数側の桁数が足りないので、精度に手を出す。
                    int BaseCutDigit = Math.Min(OverFlowDigit, (MotherLength - OtherLength));
                    this._columnCount -= BaseCutDigit;
                    // Dividing by 10^k while lowering the scale by k keeps the value, apart from
                    // the low digits, which are cut off.
                    this._decimal = this._decimal / NUM_LIST[BaseCutDigit];  

                    OverFlowDigit -= BaseCutDigit;                 
                    int CutDigit = (int)Math.Ceiling(OverFlowDigit * 0.5f);

                    this._columnCount -= CutDigit;
                    this._decimal = this._decimal / NUM_LIST[CutDigit];  

                    _columnCount -= CutDigit;
                    _decimal = _decimal / NUM_LIST[CutDigit]; 

            } else if (MotherLength < OtherLength) {
                    // 少数側の桁数が足りないので、精度に手を出す。
                    int OtherCutBase = Math.Min(OverFlowDigit, (OtherLength - MotherLength));
                    _columnCount -= OtherCutBase;
                    _decimal = _decimal / NUM_LIST[OtherCutBase];

                    OverFlowDigit -= OtherCutBase;
                    int CutDigit = (int)Math.Ceiling(OverFlowDigit * 0.5f);

                    this._columnCount -= CutDigit;
                    this._decimal = this._decimal / NUM_LIST[CutDigit];  

                    _columnCount -= CutDigit;
                    _decimal = _decimal / NUM_LIST[CutDigit];

            } else {

                // Equal lengths split the overflow evenly: two 10-digit mantissas overflow by 1,
                // so each loses one digit.
                int CutDigit = (int)Math.Ceiling(OverFlowDigit * 0.5);

                this._columnCount -= CutDigit;
                this._decimal = this._decimal / NUM_LIST[CutDigit];

                _columnCount -= CutDigit;
                _decimal = _decimal / NUM_LIST[CutDigit];
            }
        }

        // Mantissas multiply and scales add: 1.5 (15, scale 1) times 2.25 (225, scale 2) gives
        // 3375 with scale 3, which is 3.375.
        this._decimal = this._decimal * _decimal;
        this._columnCount = this._columnCount + _columnCount;

        // 桁あふれの確認
        CheckAndReplace();
    }
    /// <summary>
    /// Divides only the mantissa, cutting the remainder, and keeps the scale: 125 with scale 1
    /// divided by 2 gives 62, which is 6.2. A value of 0 throws DivideByZeroException.
    /// </summary>
    public void Divided(int value) {
        _decimal = _decimal / (ulong)value;
    }
    /// <summary>
    /// Divides in double and subtracts the scales, then multiplies the quotient by 10 until it
    /// reaches 10000, adding each step to the scale, so at least five digits are kept. 1 / 3 gives
    /// 33333 with scale 5, which is 0.33333. A quotient already at 10000 or more keeps only its
    /// integer part.
    /// </summary>
    public void Divided(NumberValue value) {
        double @decimal = (double)_decimal / (double)value._decimal;
        _columnCount = _columnCount - value._columnCount;

        int cnt = 0; 
        while(@decimal > 0f && @decimal < 10000f) {
            @decimal *= 10f;
            cnt++;
        }
        _decimal = (ulong)@decimal;
        _columnCount = cnt + _columnCount;
    }

    public void Plus(NumberValue value) {
        ulong _decimal = value._decimal;
            int _columnCount = value._columnCount;
        
        // Scales are aligned by dividing the mantissa with more fraction digits, so its extra
        // digits are lost. 21.0 (210, scale 1) plus 0.61 (61, scale 2) turns 61 into 6 and gives
        // 216 with scale 1, which is 21.6.
        if(this._columnCount > _columnCount){
            this._decimal = this._decimal / (ulong)Math.Pow(10, this._columnCount - _columnCount);
            this._columnCount = _columnCount;
        } else if(this._columnCount < _columnCount){
            _decimal = _decimal / (ulong)Math.Pow(10, _columnCount - this._columnCount);
            _columnCount = this._columnCount;
        }
        
        //小数部一緒: ex 100/10 + 200/10 = 300/10
        //小数部違う: ex 210/10 + 61/100 = 2100/100 + 61/100 = 2161/100

        // 総桁数を合わせて位を下げた
        try {
            checked{
                this._decimal = this._decimal + _decimal;
            }
        } catch(System.OverflowException) {
            // On ulong overflow, both sides drop one digit and the scale falls by one before they
            // are added again. Each side is then at most ulong.MaxValue / 10, so this sum cannot
            // overflow.
            this._decimal = this._decimal / (ulong)Math.Pow(10, 1);
            this._columnCount = this._columnCount-1;
            _decimal = _decimal / (ulong)Math.Pow(10, 1);
            _columnCount = _columnCount-1;
            this._decimal = this._decimal + _decimal;                    
        }

        // 桁あふれの確認
        CheckAndReplace();
    }

    public void Minus(NumberValue value) {
        // Results never go below zero: subtracting a larger value leaves 0 with scale 0.
        if(CompareIsLess(value)){
            this._decimal = 0;
            this._columnCount = 0;
            return;
        }

        
        ulong _decimal = value._decimal;
            int _columnCount = value._columnCount;

        // Scales are aligned by cutting the side with more fraction digits, as in Plus, and then
        // the mantissas are subtracted.
        if(this._columnCount > _columnCount){
            this._decimal = this._decimal / (ulong)Math.Pow(10, this._columnCount - _columnCount);
            this._columnCount = _columnCount;
        } else if(this._columnCount < _columnCount){
            _decimal = _decimal / (ulong)Math.Pow(10, _columnCount - this._columnCount);
            _columnCount = this._columnCount;
        }
        this._decimal = this._decimal - _decimal;
    }

    /// <summary>
    /// A count of 0 gives 1. Otherwise this is multiplied count - 1 times by its starting value, so
    /// 2 with count 3 becomes 8; a count of 1 or less leaves the value as it was.
    /// </summary>
    public void Power(long count) {

        if(count == 0){
            _decimal = 1;
            _columnCount = 0;
        } else {
            // The clone fixes the factor; multiplying by this itself would square the running
            // value on each pass.
            NumberValue _cloneMother = this.Clone();

            for (int i = 0; i < count - 1; i++) {
                this.Multiplied(_cloneMother);
            }
        }

    }

    public float CalcDiv(NumberValue mother) {

        double father = _decimal;
        int F_column = _columnCount;
        double mother_ = mother._decimal;
        int M_column = mother._columnCount;

        // Scales are aligned by dividing the side with more fraction digits: 15.0 (150, scale 1)
        // over 3 (3, scale 0) becomes 15 / 3 = 5. A zero mother gives infinity, or NaN when both
        // sides are zero.
        if(F_column > M_column) {
            father = father / Math.Pow(10, F_column - M_column); 
            F_column = M_column;
        } else if (F_column < M_column) {
            mother_ = mother_ / Math.Pow(10,M_column - F_column); 
            M_column = F_column;
        }

        // Returns the ratio as a float after bringing both operands to the same scale. The scaling
        // is done in double, so a fraction is kept and not cut to 0.
        return (float)(father/mother_);
    }

    public bool CompareIsLess(NumberValue value) {

        // 0 has no leading digit to count: it is less than any other value, and none is less than it.
        if(this._decimal == 0 || value._decimal == 0) {
            return this._decimal < value._decimal;
        }

        decimal _decimal = this._decimal;
            int _columnCount = this._columnCount;
        decimal valueDecimal = value._decimal;
            int valueColumnCount = value._columnCount;

        bool isReturn;

        // A value with fewer integer digits is smaller: 0.05 (5, scale 2) counts -1 and 0.5 (5,
        // scale 1) counts 0, so the first is less.
        if(_decimal.ToString().Length - this._columnCount < valueDecimal.ToString().Length - valueColumnCount) {
            isReturn = true;
        } else if(_decimal.ToString().Length - this._columnCount > valueDecimal.ToString().Length - valueColumnCount) {
            isReturn = false;
        } else { 
            // とりあえず桁数同じとき

            //ここでは、同じ縦位置にして比較する。
            // The side with fewer fractional digits is scaled up, so no digit is dropped.
            if(_columnCount > valueColumnCount) {
                // 縦の大きさが食い違うので合わせる
                valueDecimal = valueDecimal * NUM_LIST[Math.Abs(_columnCount - valueColumnCount)]; 
                valueColumnCount = _columnCount;
            } else if (_columnCount < valueColumnCount) {
                // 縦の大きさが食い違うので合わせる
                _decimal = _decimal * NUM_LIST[Math.Abs(valueColumnCount - _columnCount)]; 
                _columnCount = valueColumnCount;
            }
            
            // With equal integer digits, the scaled mantissas are compared: 12.5 (125, scale 1)
            // against 12.34 (1234, scale 2) becomes 1250 against 1234, so the result is not less.
            isReturn =  _decimal < valueDecimal;
        }

        return isReturn;
    }


    public int GetInt() {
        int intValue;
        // The fraction is cut off: 12345 with scale 2 gives 123.
        if(_columnCount >= 0) {
            // The int cast wraps once the value exceeds int.MaxValue. Past the power list the
            // value is below 1.
            intValue = _columnCount < NUM_LIST.Count ? (int)(_decimal / NUM_LIST[_columnCount]) : 0;
        } else {
            // A negative scale multiplies the zeros back in: 12 with scale -3 gives 12000.
            intValue = (int)(_decimal * (ulong)Math.Pow(10, -_columnCount));
        }
        return intValue;
    }

}
