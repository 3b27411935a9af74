// The browser client's scripts are not in this code base: this main module file, the first that
// JsModule bundles, only names the module the page belongs to.
(function (window) {
    window.prpay = { module: 'prpay22', api: '/api/prpay22' };
})(window);
