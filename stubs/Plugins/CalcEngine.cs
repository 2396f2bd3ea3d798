// Stand-in for the CalcEngine expression library: parses "expression=" with variables, decimal numbers, + - * / and parentheses, and evaluates it into ANS.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace CalcEngine
{
    /// <summary>
    /// Holds one analysed expression, the variable values and the last result (ANS).
    /// </summary>
    public class CalculationContext : IDisposable
    {
        readonly Dictionary<string, double> mVariables = new Dictionary<string, double>();

        internal Node Root;

        public double ANS { get; internal set; }

        /// <summary>
        /// Parses the text; the expression ends at "=" (or at the end of the text).
        /// </summary>
        public void Analyze(string text)
        {
            Parser parser = new Parser(text ?? string.Empty);
            Root = parser.ParseAll();
        }

        public void SetVariable(string name, float value)
        {
            mVariables[name] = value;
        }

        internal double GetVariable(string name)
        {
            double value;
            if (!mVariables.TryGetValue(name, out value))
            {
                throw new InvalidOperationException("CalcEngine: variable not set: " + name);
            }
            return value;
        }

        public void Dispose()
        {
            Root = null;
            mVariables.Clear();
        }
    }

    /// <summary>
    /// Evaluates the context's analysed expression with its current variables and stores the result in ANS.
    /// </summary>
    public class CalculationEngine
    {
        readonly CalculationContext mContext;

        public CalculationEngine(CalculationContext context)
        {
            mContext = context;
        }

        public void Run()
        {
            if (mContext.Root == null)
            {
                throw new InvalidOperationException("CalcEngine: nothing analysed");
            }
            mContext.ANS = mContext.Root.Eval(mContext);
        }
    }

    internal abstract class Node
    {
        public abstract double Eval(CalculationContext context);
    }

    internal class NumberNode : Node
    {
        readonly double mValue;

        public NumberNode(double value)
        {
            mValue = value;
        }

        public override double Eval(CalculationContext context)
        {
            return mValue;
        }
    }

    internal class VariableNode : Node
    {
        readonly string mName;

        public VariableNode(string name)
        {
            mName = name;
        }

        public override double Eval(CalculationContext context)
        {
            return context.GetVariable(mName);
        }
    }

    internal class NegateNode : Node
    {
        readonly Node mOperand;

        public NegateNode(Node operand)
        {
            mOperand = operand;
        }

        public override double Eval(CalculationContext context)
        {
            return -mOperand.Eval(context);
        }
    }

    internal class BinaryNode : Node
    {
        readonly char mOp;
        readonly Node mLeft;
        readonly Node mRight;

        public BinaryNode(char op, Node left, Node right)
        {
            mOp = op;
            mLeft = left;
            mRight = right;
        }

        public override double Eval(CalculationContext context)
        {
            double left = mLeft.Eval(context);
            double right = mRight.Eval(context);
            switch (mOp)
            {
                case '+': return left + right;
                case '-': return left - right;
                case '*': return left * right;
                default: return left / right;
            }
        }
    }

    /// <summary>
    /// Recursive descent: expr = term {(+|-) term}; term = factor {(*|/) factor};
    /// factor = (+|-) factor | number | name | "(" expr ")".
    /// </summary>
    internal class Parser
    {
        readonly string mText;
        int mPos;

        public Parser(string text)
        {
            mText = text;
        }

        public Node ParseAll()
        {
            Node node = ParseExpression();
            SkipSpaces();
            if (mPos < mText.Length && mText[mPos] == '=')
            {
                mPos++;
                SkipSpaces();
            }
            if (mPos < mText.Length)
            {
                throw Error("unexpected '" + mText[mPos] + "'");
            }
            return node;
        }

        Node ParseExpression()
        {
            Node node = ParseTerm();
            while (true)
            {
                SkipSpaces();
                if (mPos < mText.Length && (mText[mPos] == '+' || mText[mPos] == '-'))
                {
                    char op = mText[mPos++];
                    node = new BinaryNode(op, node, ParseTerm());
                }
                else
                {
                    return node;
                }
            }
        }

        Node ParseTerm()
        {
            Node node = ParseFactor();
            while (true)
            {
                SkipSpaces();
                if (mPos < mText.Length && (mText[mPos] == '*' || mText[mPos] == '/'))
                {
                    char op = mText[mPos++];
                    node = new BinaryNode(op, node, ParseFactor());
                }
                else
                {
                    return node;
                }
            }
        }

        Node ParseFactor()
        {
            SkipSpaces();
            if (mPos >= mText.Length)
            {
                throw Error("unexpected end");
            }
            char c = mText[mPos];
            if (c == '+')
            {
                mPos++;
                return ParseFactor();
            }
            if (c == '-')
            {
                mPos++;
                return new NegateNode(ParseFactor());
            }
            if (c == '(')
            {
                mPos++;
                Node inner = ParseExpression();
                SkipSpaces();
                if (mPos >= mText.Length || mText[mPos] != ')')
                {
                    throw Error("')' expected");
                }
                mPos++;
                return inner;
            }
            if (char.IsDigit(c) || c == '.')
            {
                int start = mPos;
                while (mPos < mText.Length && (char.IsDigit(mText[mPos]) || mText[mPos] == '.'))
                {
                    mPos++;
                }
                double value;
                if (!double.TryParse(mText.Substring(start, mPos - start), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out value))
                {
                    throw Error("bad number");
                }
                return new NumberNode(value);
            }
            if (char.IsLetter(c) || c == '_')
            {
                int start = mPos;
                while (mPos < mText.Length && (char.IsLetterOrDigit(mText[mPos]) || mText[mPos] == '_'))
                {
                    mPos++;
                }
                return new VariableNode(mText.Substring(start, mPos - start));
            }
            throw Error("unexpected '" + c + "'");
        }

        void SkipSpaces()
        {
            while (mPos < mText.Length && char.IsWhiteSpace(mText[mPos]))
            {
                mPos++;
            }
        }

        Exception Error(string what)
        {
            return new FormatException(string.Format("CalcEngine: {0} at {1} in \"{2}\"", what, mPos, mText));
        }
    }
}
