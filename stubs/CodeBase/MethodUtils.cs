// Stands in for the maker's CodeBase library (not available): MethodUtils, names of methods for messages.
using System;
using System.Linq.Expressions;

namespace CodeBase {
	public static class MethodUtils {
		///<summary>The name of the method that the expression calls, e.g. "Save" for () => Save().</summary>
		public static string GetMethodName(Expression<Action> expression) {
			return ((MethodCallExpression)expression.Body).Method.Name;
		}
	}
}
