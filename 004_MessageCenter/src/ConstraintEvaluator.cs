/*
 * Checks typed constraints against values read from an IControl, and signals failure by throwing
 * rather than by returning false. Assert walks the array in order and stops at the first
 * constraint that fails. Each check reads the value by key and type, answers EXISTS from whether
 * the read succeeded, and otherwise compares the read value (left) with the constraint's own value
 * (right). The three exception types at the end separate a false comparison, a missing value and a
 * malformed constraint.
 */
using System;

namespace MessageCenter {
    internal sealed class ConstraintEvaluator {
        /// <summary>
        /// Constraints are checked in array order, and the first one that fails throws, so later
        /// ones are not evaluated. An empty array passes.
        /// </summary>
        public static void Assert(global::MessageCenter.Data.Constraint[] constraints, IControl control) {
            foreach (var constraint in constraints) {
                Assert(constraint, control);
            }
        }

        /// <summary>
        /// Missing-value and invalid-constraint exceptions from TestConstraint propagate unchanged;
        /// only a plain false result becomes ConstraintException, keyed by the constraint's Key.
        /// </summary>
        public static void Assert(global::MessageCenter.Data.Constraint constraint, IControl control) {
            if (!TestConstraint(constraint, control)) {
                throw new ConstraintException(constraint.Key);
            }
        }

        private static bool TestConstraint(global::MessageCenter.Data.Constraint constraint, IControl control) {
            // The key is checked before the type, so an empty key is reported as invalid even when
            // the type is also unsupported; the null subject becomes an empty Subject in the base
            // class.
            if (String.IsNullOrEmpty(constraint.Key)) {
                throw new InvalidConstraintException(null, "Key is empty");
            }
            switch (constraint.Type) {
                case global::MessageCenter.Data.Constraint.TypeEnum.FLOAT:
                    float floatValue;
                    bool loadedFloatValue = control.TryGetConstraintValue(constraint.Key, out floatValue);
                    // EXISTS ignores FloatValue and returns only whether the control supplied a
                    // value. Any other operator needs the value, so a failed read throws
                    // DeficientConstraintException instead of counting as false.
                    if (constraint.Operator == global::MessageCenter.Data.Constraint.OperatorEnum.EXISTS) {
                        return loadedFloatValue;
                    } else if (!loadedFloatValue) {
                        throw new DeficientConstraintException(constraint.Key);
                    }
                    return TestFloatExpression(
                        constraint.Key,
                        constraint.Operator,
                        floatValue,
                        constraint.FloatValue
                    );
                case global::MessageCenter.Data.Constraint.TypeEnum.STRING:
                    string stringValue;
                    bool loadedStringValue = control.TryGetConstraintValue(constraint.Key, out stringValue);
                    // A null string counts as absent even if the read reported success, so EXISTS
                    // gives false and the other operators throw DeficientConstraintException.
                    if (stringValue == null) {
                        loadedStringValue = false;
                    }
                    if (constraint.Operator == global::MessageCenter.Data.Constraint.OperatorEnum.EXISTS) {
                        return loadedStringValue;
                    } else if (!loadedStringValue) {
                        throw new DeficientConstraintException(constraint.Key);
                    }
                    return TestStringExpression(
                        constraint.Key,
                        constraint.Operator,
                        stringValue,
                        constraint.StringValue
                    );
                case global::MessageCenter.Data.Constraint.TypeEnum.BOOL:
                    bool boolValue;
                    bool loadedBoolValue = control.TryGetConstraintValue(constraint.Key, out boolValue);
                    if (constraint.Operator == global::MessageCenter.Data.Constraint.OperatorEnum.EXISTS) {
                        return loadedBoolValue;
                    } else if (!loadedBoolValue) {
                        throw new DeficientConstraintException(constraint.Key);
                    }
                    // Only EQ and NEQ apply to bools; GT, LT and the other ordering operators
                    // reach the default in TestBoolExpression and throw
                    // InvalidConstraintException.
                    return TestBoolExpression(
                        constraint.Key,
                        constraint.Operator,
                        boolValue,
                        constraint.BoolValue
                    );
                default:
                    throw new InvalidConstraintException(constraint.Key, "Unsupported type");
            }
        }

        /// <summary>
        /// Compares the control's value (lefthand) with the constraint's value (righthand) under
        /// ordinary float rules, so GT with 3.5 and 2 is true. If either side is NaN, every
        /// operator except NEQ gives false.
        /// </summary>
        private static bool TestFloatExpression(string key, global::MessageCenter.Data.Constraint.OperatorEnum op, float lefthand, float righthand) {
            switch (op) {
                case global::MessageCenter.Data.Constraint.OperatorEnum.GT:
                    return lefthand > righthand;
                case global::MessageCenter.Data.Constraint.OperatorEnum.GTE:
                    return lefthand >= righthand;
                case global::MessageCenter.Data.Constraint.OperatorEnum.LT:
                    return lefthand < righthand;
                case global::MessageCenter.Data.Constraint.OperatorEnum.LTE:
                    return lefthand <= righthand;
                case global::MessageCenter.Data.Constraint.OperatorEnum.EQ:
                    return lefthand == righthand;
                case global::MessageCenter.Data.Constraint.OperatorEnum.NEQ:
                    return lefthand != righthand;
                default:
                    // EXISTS never reaches this point, because TestConstraint answers it before
                    // calling; any other operator not listed here does.
                    throw new InvalidConstraintException(key, "Unsupported operator");
            }
        }

        private static bool TestStringExpression(string key, global::MessageCenter.Data.Constraint.OperatorEnum op, string lefthand, string righthand) {
            // Nulls become empty strings so that String.Compare always sees two strings.
            // TestConstraint already turns a null control value into a missing value, so in
            // practice this covers a null StringValue on the constraint.
            if (lefthand == null) {
                lefthand = "";
            }
            if (righthand == null) {
                righthand = "";
            }
            // Ordinal comparison orders by UTF-16 code units, not by culture. "B" LT "a" is true
            // because 'B' is 66 and 'a' is 97, and "abc" GT "ab" is true because, after a shared
            // prefix, the longer string sorts later.
            var result = String.Compare(lefthand, righthand, StringComparison.Ordinal);
            switch (op) {
                case global::MessageCenter.Data.Constraint.OperatorEnum.GT:
                    return result > 0;
                case global::MessageCenter.Data.Constraint.OperatorEnum.GTE:
                    return result >= 0;
                case global::MessageCenter.Data.Constraint.OperatorEnum.LT:
                    return result < 0;
                case global::MessageCenter.Data.Constraint.OperatorEnum.LTE:
                    return result <= 0;
                case global::MessageCenter.Data.Constraint.OperatorEnum.EQ:
                    return result == 0;
                case global::MessageCenter.Data.Constraint.OperatorEnum.NEQ:
                    return result != 0;
                default:
                    throw new InvalidConstraintException(key, "Unsupported operator");
            }
        }

        private static bool TestBoolExpression(string key, global::MessageCenter.Data.Constraint.OperatorEnum op, bool lefthand, bool righthand) {
            switch (op) {
                case global::MessageCenter.Data.Constraint.OperatorEnum.EQ:
                    return lefthand == righthand;
                case global::MessageCenter.Data.Constraint.OperatorEnum.NEQ:
                    return lefthand != righthand;
                default:
                    throw new InvalidConstraintException(key, "Unsupported operator");
            }
        }
    }

    /// <summary>
    /// Thrown when a non-EXISTS constraint names a key the control could not supply. It is built
    /// without a message, so only Subject identifies the key.
    /// </summary>
    [Serializable]
    internal class DeficientConstraintException : AbstractSubjectException {
        public DeficientConstraintException(string key) : base(key) { }

        public override string Name() {
            return "DeficientConstraint";
        }
    }

    /// <summary>
    /// Thrown for a malformed constraint: an empty key, an unsupported type, or an operator not
    /// valid for its type. The message says which of these applies.
    /// </summary>
    [Serializable]
    internal class InvalidConstraintException : AbstractSubjectException {
        public InvalidConstraintException(string key, string message) : base(key, message) { }

        public override string Name() {
            return "InvalidConstraint";
        }
    }

    /// <summary>
    /// Thrown by Assert when a well-formed constraint, whose value was available, evaluates to
    /// false.
    /// </summary>
    [Serializable]
    internal class ConstraintException : AbstractSubjectException {
        public ConstraintException(string key) : base(key) { }

        public override string Name() {
            return "Constraint";
        }
    }
}
