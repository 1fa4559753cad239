/*
 * Builds an NUnit constraint that passes when the actual value equals any item of a sequence,
 * chaining EqualConstraints with OrConstraints and appending the result to the expression.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using NUnit.Framework.Constraints;

namespace GrapeCity.ActiveReports
{
    public static class NunitConstraintExtensions
    {
        public static Constraint OneOf(this ConstraintExpression constraintExpression, IEnumerable values)
        {
            Constraint oneOfConstraint = null;
            foreach (var value in values)
            {
                // For values 1, 2, 3 the chain becomes Or(Or(Equal 1, Equal 2), Equal 3).
                if (oneOfConstraint == null)
                    oneOfConstraint = new EqualConstraint(value);
                else
                    oneOfConstraint = new OrConstraint(oneOfConstraint, new EqualConstraint(value));
            }
            // An empty sequence leaves the chain null and is rejected.
            if (oneOfConstraint == null)
                throw new ArgumentException("Expected non-empty collection", "values");
            return constraintExpression.Append(oneOfConstraint);
        }

    }
}
