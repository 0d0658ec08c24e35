// Stand-in for the broker's client library: rules, correlation filters, and the small SQL language
// of the other filters and actions (comparisons of a property with a string or number literal, AND,
// OR, parentheses, 1=1; actions SET property = literal). An expression outside it fails when the
// rule is added.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Microsoft.ServiceBus.Messaging
{
    public abstract class Filter
    {
        internal abstract void Compile();
        internal abstract bool Match(BrokeredMessage message);
    }

    public class SqlFilter : Filter
    {
        Func<IDictionary<string, object>, bool> match;

        public SqlFilter(string sqlExpression)
        {
            SqlExpression = sqlExpression;
        }

        public string SqlExpression { get; private set; }

        internal override void Compile()
        {
            var parser = new SqlParser(SqlExpression);
            match = parser.Or();
            parser.End();
        }

        internal override bool Match(BrokeredMessage message)
        {
            // Only the user properties are looked up here, so a name such as sys.Label finds
            // nothing and compares false. The real SqlFilter reads such system properties from the
            // message.
            return match(message.Properties);
        }
    }

    /// <summary>Takes the messages whose CorrelationId is the one given.</summary>
    public class CorrelationFilter : Filter
    {
        public CorrelationFilter(string correlationId)
        {
            CorrelationId = correlationId;
        }

        public string CorrelationId { get; private set; }

        internal override void Compile()
        {
        }

        internal override bool Match(BrokeredMessage message)
        {
            return message.CorrelationId == CorrelationId;
        }
    }

    public abstract class RuleAction
    {
        internal abstract void Compile();
        internal abstract void Apply(IDictionary<string, object> properties);
    }

    public class SqlRuleAction : RuleAction
    {
        readonly List<KeyValuePair<string, object>> assignments = new List<KeyValuePair<string, object>>();

        public SqlRuleAction(string sqlExpression)
        {
            SqlExpression = sqlExpression;
        }

        public string SqlExpression { get; private set; }

        internal override void Compile()
        {
            assignments.Clear();
            var parser = new SqlParser(SqlExpression);
            do
            {
                parser.Expect("SET");
                string name = parser.Identifier();
                parser.Expect("=");
                assignments.Add(new KeyValuePair<string, object>(name, parser.Literal()));
            } while (parser.Accept(";") || parser.Accept(","));
            parser.End();
        }

        internal override void Apply(IDictionary<string, object> properties)
        {
            foreach (var assignment in assignments)
                properties[assignment.Key] = assignment.Value;
        }
    }

    public class RuleDescription
    {
        public RuleDescription(string name, Filter filter)
        {
            Name = name;
            Filter = filter;
        }

        public string Name { get; set; }
        public Filter Filter { get; set; }
        public RuleAction Action { get; set; }

        internal RuleDescription Compile()
        {
            if (Filter == null) throw new ArgumentException("A rule needs a filter.");
            Filter.Compile();
            if (Action != null) Action.Compile();
            return this;
        }
    }

    /// <summary>Recursive descent over the tokens of one expression.</summary>
    internal class SqlParser
    {
        static readonly Regex token = new Regex(@"\s*('(?:[^']|'')*'|\d+(?:\.\d+)?|[A-Za-z_$][\w.$]*|<>|!=|<=|>=|[=<>(),;])");
        readonly List<string> tokens = new List<string>();
        readonly string text;
        int position;

        public SqlParser(string text)
        {
            this.text = text ?? "";
            int at = 0;
            for (var m = token.Match(this.text); m.Success && m.Index == at; m = m.NextMatch())
            {
                tokens.Add(m.Groups[1].Value);
                at = m.Index + m.Length;
            }
            if (this.text.Substring(at).Trim().Length > 0)
                throw Error("unexpected text at '" + this.text.Substring(at).Trim() + "'");
        }

        Exception Error(string what)
        {
            return new FormatException(string.Format("The SQL expression '{0}' is not supported: {1}.", text, what));
        }

        string Peek { get { return position < tokens.Count ? tokens[position] : null; } }

        public bool Accept(string word)
        {
            if (Peek == null || !string.Equals(Peek, word, StringComparison.OrdinalIgnoreCase)) return false;
            position++;
            return true;
        }

        public void Expect(string word)
        {
            if (!Accept(word)) throw Error("'" + word + "' expected");
        }

        public void End()
        {
            if (Peek != null) throw Error("unexpected '" + Peek + "'");
        }

        public string Identifier()
        {
            if (Peek == null || !char.IsLetter(Peek[0]) && Peek[0] != '_' && Peek[0] != '$') throw Error("a property name expected");
            return tokens[position++];
        }

        public object Literal()
        {
            string t = Peek;
            if (t != null && t[0] == '\'') { position++; return t.Substring(1, t.Length - 2).Replace("''", "'"); }
            if (t != null && char.IsDigit(t[0])) { position++; return double.Parse(t, CultureInfo.InvariantCulture); }
            throw Error("a literal expected");
        }

        public Func<IDictionary<string, object>, bool> Or()
        {
            var left = And();
            while (Accept("OR")) { var l = left; var r = And(); left = p => l(p) || r(p); }
            return left;
        }

        Func<IDictionary<string, object>, bool> And()
        {
            var left = Comparison();
            while (Accept("AND")) { var l = left; var r = Comparison(); left = p => l(p) && r(p); }
            return left;
        }

        Func<IDictionary<string, object>, bool> Comparison()
        {
            if (Accept("("))
            {
                var inner = Or();
                Expect(")");
                return inner;
            }
            var left = Operand();
            string op = Peek;
            if (!new[] { "=", "<>", "!=", "<", ">", "<=", ">=" }.Contains(op)) throw Error("a comparison expected");
            position++;
            var right = Operand();
            return p => Compare(left(p), op, right(p));
        }

        Func<IDictionary<string, object>, object> Operand()
        {
            if (Peek != null && (Peek[0] == '\'' || char.IsDigit(Peek[0])))
            {
                object value = Literal();
                return p => value;
            }
            string name = Identifier();
            if (new[] { "AND", "OR", "SET" }.Contains(name.ToUpperInvariant())) throw Error("a property name expected");
            return p => { object value; return p != null && p.TryGetValue(name, out value) ? value : null; };
        }

        /// <summary>A missing property compares as false, as SQL's null does.</summary>
        static bool Compare(object left, string op, object right)
        {
            if (left == null || right == null) return false;
            int order;
            double l, r;
            if (double.TryParse(Convert.ToString(left, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out l) &&
                double.TryParse(Convert.ToString(right, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out r) &&
                !(left is string && right is string))
                order = l.CompareTo(r);
            else
                order = string.CompareOrdinal(Convert.ToString(left, CultureInfo.InvariantCulture), Convert.ToString(right, CultureInfo.InvariantCulture));
            switch (op)
            {
                case "=": return order == 0;
                case "<>": case "!=": return order != 0;
                case "<": return order < 0;
                case ">": return order > 0;
                case "<=": return order <= 0;
                default: return order >= 0;
            }
        }
    }
}
