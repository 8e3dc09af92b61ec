/*
 * Builds one predicate from several lambda expressions by chaining them with short-circuit AND or
 * OR, then compiles it to a delegate. The growing tree is kept in CombinedExpression. Each combine
 * step rewrites both sides onto the single shared ParameterExpression, so the result is a lambda
 * of one parameter. Calls nest to the left: BeginWith(a), AndWith(b), OrWith(c) yields (a && b) ||
 * c.
 */
using System;
using System.Linq.Expressions;

namespace BRARENEX.MobileBase
{
    public class ExpressionBuilder<T>
    {
        #region Fields

        /// <summary>
        /// Null until the first expression arrives, and Result returns null while it stays so.
        /// </summary>
        protected Expression<Func<T, bool>> CombinedExpression;
        protected readonly ParameterExpression ParameterExpression;

        #endregion

        #region Constructors

        public ExpressionBuilder()
        {
            ParameterExpression = Expression.Parameter(typeof(T));
        }

        public ExpressionBuilder(Expression<Func<T, bool>> _BeginningExpression) : this()
        {
            SetAsFirstExpression(_BeginningExpression);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Replaces everything combined so far rather than adding to it.
        /// </summary>
        public void BeginWith(Expression<Func<T, bool>> _Expression)
        {
            SetAsFirstExpression(_Expression);
        }

        public void AndWith(Expression<Func<T, bool>> _Expression)
        {
            if (CombinedExpression == null)
            {
                SetAsFirstExpression(_Expression);
                return;
            }

            CombineExpressionWithAnd(_Expression);
        }

        public void OrWith(Expression<Func<T, bool>> _Expression)
        {
            if (CombinedExpression == null)
            {
                SetAsFirstExpression(_Expression);
                return;
            }

            CombineExpressionWithOr(_Expression);
        }

        /// <summary>
        /// Compiles on each call, so every call returns a new delegate; no expression yet gives
        /// null.
        /// </summary>
        public Func<T, bool> Result()
        {
            return CombinedExpression?.Compile();
        }

        #endregion

        #region Private Methods

        private void SetAsFirstExpression(Expression<Func<T, bool>> _Expression)
        {
            CombinedExpression = _Expression;
        }

        private void CombineExpressionWithAnd(Expression<Func<T, bool>> _Expression)
        {
            // Both sides are rewritten, including the tree already combined, because each lambda
            // brings its own parameter object; without this the body would refer to parameters the
            // new lambda does not declare, and Compile would throw.
            var left = VisitorExpressionFor(CombinedExpression);
            var right = VisitorExpressionFor(_Expression);

            CombinedExpression = Expression.Lambda<Func<T, bool>>(Expression.AndAlso(left, right), ParameterExpression);
        }

        private void CombineExpressionWithOr(Expression<Func<T, bool>> _Expression)
        {
            var left = VisitorExpressionFor(CombinedExpression);
            var right = VisitorExpressionFor(_Expression);

            CombinedExpression = Expression.Lambda<Func<T, bool>>(Expression.OrElse(left, right), ParameterExpression);
        }

        /// <summary>
        /// Takes the lambda's first parameter, the only one a Func&lt;T, bool&gt; has, and swaps it
        /// for the shared one throughout the body.
        /// </summary>
        private Expression VisitorExpressionFor(Expression<Func<T, bool>> _Expression)
        {
            return new ParameterReplaceVisitor(_Expression.Parameters[0], ParameterExpression).Visit(_Expression.Body);
        }

        #endregion

        #region Subclasses

        private class ParameterReplaceVisitor : ExpressionVisitor
        {
            protected readonly ParameterExpression From;
            protected readonly ParameterExpression To;

            public ParameterReplaceVisitor(ParameterExpression _From, ParameterExpression _To)
            {
                From = _From;
                To = _To;
            }

            protected override Expression VisitParameter(ParameterExpression _Node)
            {
                // Matches by reference, so only the outer lambda's own parameter is swapped; any
                // other parameter, such as one from a nested lambda, passes through unchanged.
                return _Node == From ? To : base.VisitParameter(_Node);
            }
        }

        #endregion
    }
}
